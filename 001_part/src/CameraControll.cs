/*
 * Pans and zooms the scene camera from touch input. A one-finger drag raycasts the old and new
 * finger positions onto Floor-tagged colliders and stores their world-space difference in
 * delVector3. A two-finger pinch changes the field of view. Every enabled frame moves the camera
 * against delVector3 within bounds and decays it, so the camera glides to a stop. Bounds come from
 * per-level arrays indexed by currentLevel, or from fixed decorate bounds while
 * DecorateFillGrid.isInDecorateDesk is set.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour
{
    Camera senceCamera;
    /// <summary>
    /// Decay rate of pan inertia: Update lerps delVector3 toward zero by Time.deltaTime times this
    /// value each frame.
    /// </summary>
    private float scal_Speed = 8;
    /// <summary>
    /// minFov and maxFov clamp distance, which a pinch writes straight into the camera's
    /// fieldOfView.
    /// </summary>
    public float minFov = 5f;
    private float maxFov = 20f;
    /// <summary>
    /// Counts frames while the left button or a touch is held; a value of 1 marks the first frame
    /// of a press, and release resets it.
    /// </summary>
    public int whenMouseDown;

    /// <summary>
    /// minX, maxX, minDisZ and maxDisZ are overwritten on every enabled Update from the level or
    /// decorate values, so these initial values only matter before that.
    /// </summary>
    float minX = -15;
    float maxX = 50;

    float minY;
    float maxY = 100;

    float minDisZ = -65;
    float maxDisZ = 7;

    float decorateMinX = -20f;
    float decorateMaxX = 25f;
    float decorateMinDisZ = -17f;
    float decorateMaxDisZ = 25f;
    
    int currentLevel = 1;
    /// <summary>
    /// Indexed by currentLevel, which is the restaurant level minus 1, so the five entries cover
    /// levels 1 to 5.
    /// </summary>
    float[] minXs;
    float[] maxXs;
    float[] minDisZs;
    float[] maxDisZs;

    #region PC
    Vector3 pos1Pc, pos2Pc;

    Vector3 downMousePos;
    bool flagPc;
    #endregion
    #region Moblie
    float scalV;
    bool flagMul;

    /// <summary>
    /// World-space offset between two floor hits; Update subtracts it from the camera position and
    /// decays it, so it keeps moving the camera after the finger stops.
    /// </summary>
    public Vector3 delVector3;
    Vector2 oldPosition1;
    Vector2 oldPosition2;

    private Vector2 m_screenpos = new Vector2();
    #endregion

    bool controllEnable;
    public float distance = 20f;
    public bool isOnUI;
    private void Start()
    {
        minXs = new float[]{10,4,3,3,3};
        maxXs = new float[]{58,58,58,58,58};
        minDisZs = new float[]{-74,-74,-74,-74,-74};
        maxDisZs = new float[]{-10,-11,-8,-8,-8};
        transform.position = new Vector3(43.4f, 65f, -41.5f);
        controllEnable = true;
        Input.multiTouchEnabled = true;
        senceCamera = transform.GetComponent<Camera>();
        // Puts the Rain child 35 units ahead of the camera and 25 units above it; a pinch later
        // recomputes this offset from distance.
        transform.Find("Rain").transform.position = transform.position + transform.forward * 35f + new Vector3(0, 25f, 0);
        // Turns the 1-based level into an array index, the same way SetCurrentLevel does.
        currentLevel = raltavioDrawGameObject.Singleton.CurrentRestaurant.LevelNum-1;
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level-1;
    }

    public void SetEnable()
    {
        controllEnable = true;
        // Clearing drag state stops a touch that was held while disabled from resuming a drag.
        flagPc = false;
        whenMouseDown = 0;
    }

    public void SetDisable()
    {
        controllEnable = false;
    }

    void OnEnable()
    {
        flagPc = false;
        whenMouseDown = 0;
    }
    
    void Update()
    {
        if (!controllEnable)
        {
            return;
        }
        // Bounds are reloaded every frame, so a change of level or decorate mode applies at once.
        if (!DecorateFillGrid.isInDecorateDesk)
        {
            minX = minXs[currentLevel];
            maxX = maxXs[currentLevel];
            minDisZ = minDisZs[currentLevel];
            maxDisZ = maxDisZs[currentLevel];
        }
        else 
        {
            minX = decorateMinX;
            maxX = decorateMaxX;
            minDisZ = decorateMinDisZ;
            maxDisZ = decorateMaxDisZ;
        }
        isOnUI = UICamera.Raycast(Input.mousePosition);
        if (Input.GetMouseButton(0))
        {
            whenMouseDown++;
            // Returning on the first pressed frame over UI skips that frame's touch Began, so no
            // drag start is recorded for a press that lands on a widget.
            if (whenMouseDown == 1 && isOnUI)
            {
                return;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            whenMouseDown = 0;
        }
        #region Pc
        if (Input.touchCount == 1)
        {
            // flagMul is set while two or more fingers are down; when only one finger is left, it
            // restarts the drag from its current position instead of a stale start point.
            if (Input.touches[0].phase == TouchPhase.Began || flagMul)
            {
                m_screenpos = Input.touches[0].position;
                downMousePos = Input.touches[0].position;
                flagMul = false;
                flagPc = true;
            }
            else if (Input.touches[0].phase == TouchPhase.Moved)
            {
                if (flagPc)
                {
                    // The Floor hit wins only if its collider is tagged Floor; if several qualify,
                    // the last in the hit array is used, and a miss leaves the previous pos1Pc or
                    // pos2Pc in place.
                    Ray ray1 = Camera.main.ScreenPointToRay(downMousePos);
                    RaycastHit[] hits1 = Physics.RaycastAll(ray1);
                    for (int i = 0; i < hits1.Length; i++)
                    {
                        if (hits1[i].transform.CompareTag("Floor"))
                        {
                            pos1Pc = hits1[i].point;
                        }
                    }
                    
                    Ray ray2 = Camera.main.ScreenPointToRay(Input.touches[0].position);
                    // Moving the start point up to the current position makes each Moved frame add
                    // only that frame's offset.
                    downMousePos = Input.touches[0].position;
                    RaycastHit[] hits2 = Physics.RaycastAll(ray2);
                    for (int i = 0; i < hits2.Length; i++)
                    {
                        if (hits2[i].transform.CompareTag("Floor"))
                        {
                            pos2Pc = hits2[i].point;
                            delVector3 = pos2Pc - pos1Pc;
                        }
                    }
                }
            }
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                flagPc = false;
            }
        }
        #endregion
        #region PC-Night

        // Only the pinch is blocked over UI; the inertia step below still runs, so a glide already
        // under way continues.
        if (!isOnUI)
        {
            if (Input.touchCount > 1)
            {
                flagMul = true;
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    oldPosition1 = Input.GetTouch(0).position;
                }
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    oldPosition2 = Input.GetTouch(1).position;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 tempPosition1 = Input.GetTouch(0).position;
                    Vector2 tempPosition2 = Input.GetTouch(1).position;
                    // When the fingers spread (1), distance falls and the view narrows; when they
                    // close (0), it rises. At 60 fps scalV is about 0.25, so distance goes from 20
                    // to 19.75. If the y check fails, scalV keeps its value from the last frame.
                    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2) == 1)
                    {
                        if (transform.position.y - minY > 0.01f)
                        {
                            scalV = Time.deltaTime * 15f;
                        }
                    }
                    else if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2) == 0)
                    {
                        if (transform.position.y - maxY < 0.01f)
                        {
                            scalV = -Time.deltaTime * 15f;
                        }
                    }
                    else
                    {
                        // Both fingers moved at most sqrt(5) pixels: the positions are stored and
                        // the frame ends, skipping the inertia step as well.
                        scalV = 0;
                        oldPosition1 = tempPosition1;
                        oldPosition2 = tempPosition2;
                        return;
                    }
                    oldPosition1 = tempPosition1;
                    oldPosition2 = tempPosition2;
                    distance -= scalV;
                    distance = Mathf.Clamp(distance, minFov, maxFov);
                    senceCamera.fieldOfView = distance;
                    // The rain moves farther ahead as the view narrows: 30 + (25/distance - 1) * 5
                    // gives 31.25 at distance 20 and 50 at distance 5.
                    transform.Find("Rain").transform.position = transform.position + transform.forward * (30f + (25f / distance - 1) * 5f) + new Vector3(0, 25f, 0);
                }
            }
        }
        if ((delVector3 - Vector3.zero).sqrMagnitude > 0.02f)
        {


            // Subtracting moves the camera against the drag, so the floor point under the finger
            // follows it; y is clamped to minY..maxY and x and z to the current bounds.
            Vector3 tempVector3 = transform.position - delVector3;

            tempVector3 = new Vector3(Mathf.Clamp(tempVector3.x, minX, maxX),
                                    Mathf.Clamp(tempVector3.y, minY, maxY),
                                    Mathf.Clamp(tempVector3.z, minDisZ, maxDisZ));

            transform.position = tempVector3;
            // At 60 fps the factor is about 0.13, so delVector3 keeps about 87 percent each frame
            // until its squared length drops to 0.02.
            delVector3 = Vector3.Lerp(delVector3, Vector3.zero, Time.deltaTime * scal_Speed);
        }
        #endregion
    }

    /// <summary>
    /// Works on squared pixel distances: if neither finger moved more than sqrt(5) pixels it
    /// returns 2; otherwise it returns 1 when the gap between the fingers grew, and 0 when it
    /// shrank or stayed the same.
    /// </summary>
    int isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)//1为更大，2为平移，0为变小
    {
        float leng1 = (oP1 - nP1).sqrMagnitude;//p1
        float leng2 = (oP2 - nP2).sqrMagnitude;//p2
        if (leng1 <= 5 && leng2 <= 5)
        {
            return 2;//平移
        }
        else
        {
            leng1 = (oP1 - oP2).sqrMagnitude;//op距离
            leng2 = (nP1 - nP2).sqrMagnitude;//np距离
            if (leng1 < leng2)
            {
                return 1;//为更大
            }
            else
            {
                return 0;//为更小
            }
        }
    }

    /// <summary>
    /// Mouse form of the one-finger drag: while the left button is held, it raycasts the previous
    /// and current cursor positions and sets delVector3 every frame, so a still cursor gives zero.
    /// </summary>
    void CameraMovePc()
    {
        if (Input.GetMouseButtonDown(0))
        {
            downMousePos = Input.mousePosition;
            flagPc = true;
        }
        if (flagPc)
        {
            Ray ray1 = Camera.main.ScreenPointToRay(downMousePos);
            RaycastHit[] hits1 = Physics.RaycastAll(ray1);
            for (int i = 0; i < hits1.Length; i++)
            {
                if (hits1[i].transform.CompareTag("Floor"))
                {
                    pos1Pc = hits1[i].point;
                }
            }
            
            Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
            downMousePos = Input.mousePosition;
            RaycastHit[] hits2 = Physics.RaycastAll(ray2);
            for (int i = 0; i < hits2.Length; i++)
            {
                if (hits2[i].transform.CompareTag("Floor"))
                {
                    pos2Pc = hits2[i].point;
                }
            }
            delVector3 = pos2Pc - pos1Pc;
        }
        if (Input.GetMouseButtonUp(0))
        {
            flagPc = false;
        }
    }
}
