using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hired friend's figure in the player's restaurant (FriEmployee carries its name tag): it
/// starts on a staff spot of HostRestaurant and strolls from spot to spot, resting a little at
/// each.
/// </summary>
public class Players : Person
{
    const float REST_SECONDS = 2f;

    private Animator animator;
    private List<Vector3> road;
    private float rest;
    private bool placed;

    void Start()
    {
        animator = GetComponent<Animator>();
        speed = 2f;
        finished = true;
    }

    void Update()
    {
        if (HostRestaurant == null || HostRestaurant.Map == null || HostRestaurant.Map.Get_MapData() == null)
        {
            return;     // the walk grid is built once the restaurant's items are drawn
        }
        if (!placed)
        {
            List<Vector3> birth = HostRestaurant.Map.HumanBirthPostion(HumanType.server, 1);
            if (birth.Count > 0)
            {
                transform.position = birth[0];
            }
            placed = true;
            rest = REST_SECONDS;
        }
        if (!finished)
        {
            Move(road, animator);
            if (finished)
            {
                Play("zhanli");
                rest = REST_SECONDS;
            }
            return;
        }
        rest -= Time.deltaTime;
        if (rest <= 0)
        {
            road = HostRestaurant.Map.HumanSaunter(HumanType.server, transform);
            InitMove();
            Play("zou");
        }
    }

    private void Play(string InClip)
    {
        if (animator != null)
        {
            animator.Play(InClip);
        }
    }
}
