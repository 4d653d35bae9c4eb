/*
 * Walking state: moves the host along a list of points at a fixed speed, then turns to face the
 * look-at point and leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateGoto : IStateBase
{
    Vector3 v3;
    Transform m_Tran;
    public List<Vector3> pathList;
    public Vector3 lookAtPoint;
    float speed;
    public StateGoto(AbstractPerson InPerson, ReturnData InReturnData, float InSpeed)
        : base(InPerson)
    {
        if (InReturnData == null)
        {
            Debuger.LogError("1");
        }
        if (InReturnData.path == null)
        {
            Debuger.LogError("1");
        }
        pathList = InReturnData.path;
        lookAtPoint = InReturnData.lookAtVector3;
        speed = InSpeed;
    }
    public override void Update()
    {
        if (pathList != null && pathList.Count > 0)
        {
            // Only the horizontal direction sets facing, so height differences between points do
            // not tilt the character.
            v3 = pathList[0] - m_Tran.position;
            m_Tran.forward = new Vector3(v3.x, 0, v3.z);
            m_Tran.Translate(Vector3.forward * Time.deltaTime * speed);
            // A waypoint counts as reached within 0.2 units on the XZ plane. For example, a speed
            // of 2.5 at 60 fps moves about 0.042 per frame, well inside that radius.
            if (new Vector3(pathList[0].x - m_Tran.position.x, 0, pathList[0].z - m_Tran.position.z).magnitude < 0.2f)
            {
                pathList.RemoveAt(0);
                if (0 == pathList.Count)
                {
                    m_Tran.LookAt(lookAtPoint);
                    Leave();
                }
            }
        }
    }
    public override void Enter()
    {
        // m_Tran is set only in Enter; EnterState calls Enter at once, before any Update.
        m_Tran = host.transform;
    }
    public override void Leave()
    {
        host.OnLeaveState();
        pathList = null;
    }
    public override void Interrupt()
    {
    }
}
