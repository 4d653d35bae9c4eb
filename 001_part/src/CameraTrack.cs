using UnityEngine;

/// <summary>
/// Flies the camera it sits on to a marker (the decorate screen's VirualCamera points): the
/// position glides there over the given seconds and the camera takes the marker's rotation on
/// arrival.
/// </summary>
public class CameraTrack : MonoBehaviour
{
    private Transform target;
    private Vector3 from;
    private float duration;
    private float elapsed;

    public void GoTo(Transform InTarget, float InSeconds)
    {
        if (InTarget == null)
        {
            return;
        }
        target = InTarget;
        from = transform.position;
        duration = InSeconds;
        elapsed = 0;
        if (duration <= 0)
        {
            Arrive();
        }
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Arrive();
            return;
        }
        transform.position = Vector3.Lerp(from, target.position, elapsed / duration);
    }

    private void Arrive()
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
        target = null;
    }
}
