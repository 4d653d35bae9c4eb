/*
 * Each time the left mouse button is released, this finds the 2D colliders under the pointer. It
 * then acts on the first one found.
 */
using UnityEngine;

public class ProcessInput : MonoBehaviour { //响应玩家的点击

	private Collider2D spriteCollider;
    public static bool isSelectFood = false;

    /// <summary>
    /// A fixed two-slot buffer, so at most two overlapping colliders are returned per click.
    /// </summary>
    private Collider2D[] selectObjs = new Collider2D[2];
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonUp(0)){
            Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			Vector2 mypoint = new Vector2 (temp.x,temp.y);
			int num = Physics2D.OverlapPointNonAlloc(mypoint, selectObjs);
			if (num == 0) return;
            
            if(num >= 1){

                // Only the first hit is used; a second overlapping collider is ignored.
                spriteCollider = selectObjs[0];
            }

            // A collider tagged Clients opens that object's information through
            // InformationManager.
            if (spriteCollider.gameObject.tag=="Clients"){
                InformationManager.singleton.SetSysClientsInformationTrue(spriteCollider.gameObject);
			}
            if (spriteCollider.gameObject.tag == "Tips")
            {

            }
        }
	}
}
