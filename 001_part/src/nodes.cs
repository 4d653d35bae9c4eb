/*
 * Holds a two-dimensional point as two floats, set together by the constructor.
 */
using UnityEngine;
using WebSocket4Net;
using SimpleJson;
using SuperSocket.ClientEngine;

public struct nodes
{
    public float x, y;
    public nodes(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}
