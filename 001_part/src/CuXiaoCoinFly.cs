/*
 * Spawns a coin effect in the UI that starts over the current restaurant's PayGold point, flies
 * along one of six preset UI paths while growing from 0.4 to full scale, and destroys itself after
 * two seconds. Start places the object, fills the path array, adds the scale tween and then starts
 * the iTween move, so the path is built only after the position is set. If sound is on, a random
 * coin sound plays when the effect starts and again when it is disabled.
 */
using UnityEngine;

public class CuXiaoCoinFly : MonoBehaviour {

    private Camera mainCamera;
    private Camera uiCamera;
    private GameObject startPos;//特效的起始点

    /// <summary>
    /// Counts seconds since spawn; the limit of 2 matches the scale tween and the iTween time, so
    /// the object is destroyed just as its path ends.
    /// </summary>
    private float flytime=0;//飞行计时以此来销毁特效 飞行总时间2s

    private Vector3[] paths = new Vector3[7];//定义飞行路径

	void Start () 
    {
        if (SoundManager.GetSoundState())//声音是开的
        {
            // Integer Random.Range excludes 100, so i is 0..99: 0–33 (34 values) plays coin1,
            // 34–67 (34 values) coin2 and 68–99 (32 values) jijin.
            int i = Random.Range(0, 100);
            if (i <=33)
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.coin1);
            }
            else if (i<=67)
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.coin2);
            }
            else
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.jijin);
            }
           
        }

        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        raltavioGameObjectRestaurant gor = raltavioDrawGameObject.Singleton.CurrentRestaurant;//当前所在餐厅
        startPos = gor.RestaurantTransform.Find("Restaurant/Baishe/Shouyintai/PayGold").gameObject;//收银台的收钱位置当做特效的初始位置
        // Screen x and y from the main camera carry over to the UI camera, so the effect appears
        // over the pay point.
        Vector3 go = mainCamera.WorldToScreenPoint(startPos.transform.position);
        go.z = 0;
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(go);
        transform.position = uiPos;

        CreatPath();
        //添加缩放效果
        gameObject.AddComponent<TweenScale>();
        GetComponent<TweenScale>().from = new Vector3(0.4f, 0.4f, 0.4f);
        GetComponent<TweenScale>().to = Vector3.one;
        GetComponent<TweenScale>().duration = 2;

        MoveToTarget();

	}
	
	// Update is called once per frame
	void Update () 
    {
	    flytime+=Time.deltaTime;//飞行计时自己控制
        if (flytime>=2)
        {
            Destroy(gameObject);
        }
	}
    /// <summary>
    /// 飞行中的随机轨迹点
    /// </summary>  
    /// 
    void CreatPath()
    {
        //随机产生路径
        int i = Random.Range(1, 7);
        // Random.Range(1, 7) yields 1..6, so one of P1..P6 is picked; each must have children
        // named 1 to 6.
        Transform Paths=GUIManager.singleton.MainUIGo.transform.Find("Top_Left/Information/Gold/Paths/P" + i);
        //第一个点为当前点
        paths[0] = transform.position;
        for (int j = 1; j <= 6; j++)
        {
            paths[j] = Paths.Find(j.ToString()).position;
        }
    }
    void MoveToTarget()
    {
        //添加ITween效果 
        iTween.MoveTo(gameObject, 
            iTween.Hash("path", paths,"time",2f,"easetype",iTween.EaseType.linear));
    }
    /// <summary>
    /// The Destroy in Update disables the object, so this plays the second sound at the end of the
    /// flight.
    /// </summary>
    void OnDisable()
    {
        if (SoundManager.GetSoundState())//声音是开的
        {
            int i = Random.Range(0, 100);
            if (i <= 33)
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.coin1);
            }
            else if (i <= 67)
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.coin2);
            }
            else
            {
                SoundManager.singleton.PlaySound(SoundManager.SoundEnum.jijin);
            }
        }
        Destroy(gameObject);
    }
}
