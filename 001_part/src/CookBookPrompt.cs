/*
 * Plays the result popups for strengthening and developing a cookbook. Str_ShowData fills the
 * strengthen panel with the old values and starts WaittingTimeStrength, which counts each stat up
 * to its new value. On the develop path, Dev_ShowData starts HuodeCaipu, which shows the
 * new-recipe panel for about five seconds and then calls UnAcitiveTruePar to fill the develop
 * panels. Show then plays WaittingTimeDevelop, and ShowStep3, Close and Share move between the
 * steps. The old and new data and the offset counters are fields shared between these calls and
 * the coroutines, and several entry points call StopAllCoroutines, which cancels any count-up
 * still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CookBookPrompt : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static CookBookPrompt instance { get; private set; }

    Dictionary<string, UILabel> dev_LabelInfo;

    Dictionary<string, UISprite> dev_SpriteInfo;

    Dictionary<string, UILabel> str_LabelInfo;

    Dictionary<string, UISprite> str_SpriteInfo;

    public Transform str_LabelTran;

    public Transform str_SpriteTran;

    public Transform dev_LabelTran;

    public Transform dev_SpriteTran;

    public GameObject HuodeCaiPu;

    public GameObject DevelopCompelete;

    public GameObject StrenghtCompelete;

    public Transform step1;

    public Transform tempStep2;

    private Animator[] animators;

    private CookBookNetData temp_dev_old_CookBookData;

    private CookBookNetData temp_dev_CookBookData;

    private CookBookNetData temp_str_old_CookBookData;

    private CookBookNetData temp_str_CookBookData;

    private int offset_color;
    private int offset_odour;
    private int offset_taste;
    private int offset_price;

    private GameObject particle;

    public UITexture uitexture;

    public bool isShowParticle;

    private GameObject shichi;

    private GameObject pstart;

    void Awake()
    {
        // Holds the four stage animators that WaittingTimeDevelop finds in the Shichi instance.
        animators = new Animator[4];

        if (null == instance)
        {
            instance = this;
        }

        dev_LabelInfo = new Dictionary<string, UILabel>();
        dev_SpriteInfo = new Dictionary<string, UISprite>();

        str_LabelInfo = new Dictionary<string, UILabel>();
        str_SpriteInfo = new Dictionary<string, UISprite>();

        // Keys are child object names, and later lookups use names such as se, xiang, wei, price,
        // their old variants, name and mune. Dictionary.Add throws if two children share a name.
        foreach (Transform childTran in str_LabelTran)
        {
            str_LabelInfo.Add(childTran.name,childTran.GetComponent<UILabel>());
        }

        foreach (Transform childTran in str_SpriteTran)
        {
            str_SpriteInfo.Add(childTran.name,childTran.GetComponent<UISprite>());
        }

        foreach (Transform childTran in dev_LabelTran)
        {
            dev_LabelInfo.Add(childTran.name,childTran.GetComponent<UILabel>());
        }

        foreach (Transform childTran in dev_SpriteTran)
        {
            dev_SpriteInfo.Add(childTran.name,childTran.GetComponent<UISprite>());
        }
    }

    public void Str_ShowData(CookBookNetData str_old_CookBookData, CookBookNetData str_CookBookData)
    {
        GUIManager.singleton.UISkip(StrenghtCompelete);
        temp_str_CookBookData = str_CookBookData;
        temp_str_old_CookBookData = str_old_CookBookData;




        // Each new-value label is hidden and preset to the old value, next to its old label. The
        // count-up therefore starts from the old number, and a stat that did not rise still ends
        // up showing it.
        str_LabelInfo["price"].gameObject.SetActive(false);
        str_LabelInfo["price"].text = str_LabelInfo["oldprice"].text = str_old_CookBookData.GetPrize().ToString();

        str_LabelInfo["se"].gameObject.SetActive(false);
        str_LabelInfo["se"].text = str_LabelInfo["oldse"].text = str_old_CookBookData.GetIntInfo(ECookBook.Color).ToString();

        str_LabelInfo["xiang"].gameObject.SetActive(false);
        str_LabelInfo["xiang"].text = str_LabelInfo["oldxiang"].text = str_old_CookBookData.GetIntInfo(ECookBook.Odour).ToString();

        str_LabelInfo["wei"].gameObject.SetActive(false);
        str_LabelInfo["wei"].text = str_LabelInfo["oldwei"].text = str_old_CookBookData.GetIntInfo(ECookBook.Taste).ToString();
        



        // The menu sprite is named by the cookbook item id as text, while the name and star count
        // come from the item's record and its AttributeId record.
        str_SpriteInfo["mune"].spriteName = str_CookBookData.GetIntInfo(ECookBook.CookbookID).ToString();
        var cookBookId = ItemDataManager.GetSinglenton().GetData(str_CookBookData.GetIntInfo(ECookBook.CookbookID)).AttributeId;
        str_LabelInfo["name"].text = ItemDataManager.GetSinglenton().GetData(str_CookBookData.GetIntInfo(ECookBook.CookbookID)).Name;



        int star = CookBookDataManager.GetSinglenton().GetData(cookBookId).Star;
        Transform grid = str_LabelTran.parent.Find("Grid");
        // Turns on the first star children of the grid and turns off the rest up to index 4, so
        // star 3 shows children 0 to 2. GetChild throws if the grid has fewer children than an
        // index reached.
        for (int i = 0; i < star; i++)
        {
            grid.GetChild(i).gameObject.SetActive(true);
        }

        for (int i = star; i < 5; i++)
        {
            grid.GetChild(i).gameObject.SetActive(false);
        }

        grid.GetComponent<UIGrid>().Reposition();

        if (isShowParticle)
        {
            StrenghtCompelete.transform.Find("Step1/Qianghua_Level2").gameObject.SetActive(true);
        }
        else
        {
            StrenghtCompelete.transform.Find("Step1/Qianghua_Level2").gameObject.SetActive(false);
        }

        // Cancels any coroutine still running before the new count-up starts, since both count-up
        // coroutines write the same offset fields.
        StopAllCoroutines();
        StartCoroutine(WaittingTimeStrength());
    }

    

    public void Show(GameObject step1, GameObject step2, GameObject step3)
    {
        // Hides step1 and restarts the develop animation from its first stage; any coroutine
        // running on this component, including a HuodeCaipu wait, is cancelled.
        step1.SetActive(false);
        StopAllCoroutines();
        StartCoroutine(WaittingTimeDevelop(step2));
    }

    public void Dev_ShowData(CookBookNetData dev_old_CookBookData,CookBookNetData dev_CookBookData)
    {
        // UnAcitiveTruePar and WaittingTimeDevelop read these stored values later, so this must
        // run before them. Nothing is stopped here, so an earlier coroutine keeps running.
        temp_dev_old_CookBookData = dev_old_CookBookData;
        temp_dev_CookBookData = dev_CookBookData;
        StartCoroutine(HuodeCaipu(dev_old_CookBookData, dev_CookBookData));
    }

    IEnumerator HuodeCaipu(CookBookNetData dev_old_CookBookData, CookBookNetData dev_CookBookData)
    {
        int t = 5;
        // The star count comes from the old data's cookbook item and selects which star particle
        // AcitiveTruePar loads.
        int cookBookId = ItemDataManager.GetSinglenton().GetData(dev_old_CookBookData.GetIntInfo(ECookBook.CookbookID)).AttributeId;
        int star = CookBookDataManager.GetSinglenton().GetData(cookBookId).Star;
        AcitiveTruePar(star);
        HuodeCaiPu.transform.Find("Food").GetComponent<UISprite>().spriteName = dev_CookBookData.GetIntInfo(ECookBook.CookbookID).ToString();
        HuodeCaiPu.transform.Find("Food").GetComponent<UISprite>().MakePixelPerfect();
        // Waits five one-second steps, about five seconds, before closing the panel and filling
        // the develop panels.
        while (t > 0)
        {
            yield return new WaitForSeconds(1);
            t--;
        }

        // UnAcitiveTruePar calls StopAllCoroutines, which also ends this coroutine at its last
        // step.
        UnAcitiveTruePar();
    }

    IEnumerator WaittingTimeStrength()
    {
        offset_color = temp_str_old_CookBookData.GetIntInfo(ECookBook.Color);
        str_LabelInfo["se"].gameObject.SetActive(true);
        // Counts up by one per frame until it reaches the new value, so old 10 and new 13 show 11,
        // 12 and 13 over three frames. If the new value is not higher, the loop is skipped and the
        // label keeps the old value.
        while (temp_str_CookBookData.GetIntInfo(ECookBook.Color) > offset_color)
        {
            yield return null;
            offset_color++;
            str_LabelInfo["se"].text = offset_color.ToString();
        }

        // Stats are revealed and counted strictly in order: color, odour, taste, then price.
        str_LabelInfo["xiang"].gameObject.SetActive(true);
        offset_odour = temp_str_old_CookBookData.GetIntInfo(ECookBook.Odour);
        while (temp_str_CookBookData.GetIntInfo(ECookBook.Odour) > offset_odour)
        {
            yield return null;
            offset_odour++;
            str_LabelInfo["xiang"].text = offset_odour.ToString();
        }

        str_LabelInfo["wei"].gameObject.SetActive(true);
        offset_taste = temp_str_old_CookBookData.GetIntInfo(ECookBook.Taste);
        while (temp_str_CookBookData.GetIntInfo(ECookBook.Taste) > offset_taste)
        {
            yield return null;
            offset_taste++;
            str_LabelInfo["wei"].text = offset_taste.ToString();
        }

        str_LabelInfo["price"].gameObject.SetActive(true);
        offset_price = temp_str_old_CookBookData.GetPrize();
        while (temp_str_CookBookData.GetPrize() > offset_price)
        {
            yield return null;
            offset_price++;
            str_LabelInfo["price"].text = offset_price.ToString();
        }
    }

    IEnumerator WaittingTimeDevelop(GameObject step2)
    {
        step2.SetActive(true);

        // A new Shichi instance is created on every call and destroyed only in ShowStep3. It is
        // placed at x -3000 under step2's Static child.
        shichi = Resources.Load("UI/CookBook/Shichi") as GameObject;
        shichi = Instantiate(shichi) as GameObject;
        shichi.name = "Shichi";
        shichi.transform.parent = step2.transform.Find("Static");
        shichi.transform.localPosition = new Vector3(-3000, 0, 0);
        shichi.transform.localScale = Vector3.one * 320.6767f;

        // The prefab needs children named 0 to 3, each with an Animator. All of them are disabled
        // so that each stage can be enabled and played in turn.
        for (int i = 0; i < 4; i++)
        {
            animators[i] = shichi.transform.FindChild(i.ToString()).GetComponent<Animator>();
            animators[i].enabled = false;
        }

        animators[0].enabled = true;
        animators[0].Play(0);
        
        // The start value is read before the animation wait, so the counter later begins from the
        // old stat.
        offset_color = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Color);
        // Polls each frame until the state's normalized time multiplied by the speed reaches 0.99,
        // about the end of one pass of the clip.
        while (animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime * animators[0].speed < 0.99f)
        {
            yield return null;
        }

        // Random.Range with int bounds excludes the upper one, so this is 0 or 1 and a heart
        // particle appears in about half of the stages.
        int ran = Random.Range(0, 2);
        if (ran == 0)
        {
            particle = Resources.Load("Particle/UI/Yuangong/WorkerZCD/Worker_Heartup") as GameObject;
            particle = Instantiate(particle) as GameObject;
            particle.transform.parent = uitexture.transform;
            particle.transform.localScale = Vector3.one;
            // Each stage places its particle at its own x offset under uitexture: -105, -30, 40
            // and 110 for the four stages.
            particle.transform.localPosition = new Vector3(-105, 0, 0);
        }

        // Each stage disables its animator, then reveals its label and counts it up one per frame,
        // as in the strengthen count-up.
        animators[0].enabled = false;
            dev_LabelInfo["se"].gameObject.SetActive(true);
            while (temp_dev_CookBookData.GetIntInfo(ECookBook.Color) > offset_color)
            {
                yield return null;
                offset_color++;
                dev_LabelInfo["se"].text = offset_color.ToString();
            }



            animators[1].enabled = true;
            animators[1].Play(0);
            offset_odour = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Odour);
            while (animators[1].GetCurrentAnimatorStateInfo(0).normalizedTime * animators[1].speed < 0.99f)
            {
                yield return null;
            }

            ran = Random.Range(0, 2);
            if (ran == 0)
            {
                particle = Resources.Load("Particle/UI/Yuangong/WorkerZCD/Worker_Heartup") as GameObject;

                particle = Instantiate(particle) as GameObject;
                particle.transform.parent = uitexture.transform;
                particle.transform.localScale = Vector3.one;
                particle.transform.localPosition = new Vector3(-30, 0, 0);
            }

            animators[1].enabled = false;
            dev_LabelInfo["xiang"].gameObject.SetActive(true);
            while (temp_dev_CookBookData.GetIntInfo(ECookBook.Odour) > offset_odour)
            {
                yield return null;
                offset_odour++;
                dev_LabelInfo["xiang"].text = offset_odour.ToString();
            }


            animators[2].enabled = true;
            animators[2].Play(0);
            offset_taste = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Taste);
            while (animators[2].GetCurrentAnimatorStateInfo(0).normalizedTime * animators[2].speed < 0.99f)
            {
                yield return null;
            }

            ran = Random.Range(0, 2);
            if (ran == 0)
            {
                particle = Resources.Load("Particle/UI/Yuangong/WorkerZCD/Worker_Heartup") as GameObject;
                particle = Instantiate(particle) as GameObject;
                particle.transform.parent = uitexture.transform;
                particle.transform.localScale = Vector3.one;
                particle.transform.localPosition = new Vector3(40, 0, 0);
            }
           
            animators[2].enabled = false;
            dev_LabelInfo["wei"].gameObject.SetActive(true);
            while (temp_dev_CookBookData.GetIntInfo(ECookBook.Taste) > offset_taste)
            {
                yield return null;
                offset_taste++;
                dev_LabelInfo["wei"].text = offset_taste.ToString();
            }



            animators[3].enabled = true;
            animators[3].Play(0);
            offset_price = temp_dev_old_CookBookData.GetPrize();
            while (animators[3].GetCurrentAnimatorStateInfo(0).normalizedTime * animators[3].speed < 0.99f)
            {
                yield return null;
            }

            ran = Random.Range(0, 2);
            if (ran == 0)
            {
                particle = Resources.Load("Particle/UI/Yuangong/WorkerZCD/Worker_Heartup") as GameObject;
                particle = Instantiate(particle) as GameObject;
                particle.transform.parent = uitexture.transform;
                particle.transform.localScale = Vector3.one;
                particle.transform.localPosition = new Vector3(110, 0, 0);
            }

            animators[3].enabled = false;
            dev_LabelInfo["price"].gameObject.SetActive(true);
            while (temp_dev_CookBookData.GetPrize() > offset_price)
            {
                yield return null;
                offset_price++;
                dev_LabelInfo["price"].text = offset_price.ToString();
            }
    }

    public void ShowStep3(GameObject step2, GameObject step3)
    {
        step2.SetActive(false);
        StopAllCoroutines();
        // Stopping the coroutines first ends any count-up before the Shichi instance it animates
        // is destroyed. A count cut short leaves its label at the value it had reached.
        Destroy(shichi);
        // Copies the sprite name that UnAcitiveTruePar set on the develop panel, so step3 shows
        // the newly developed cookbook.
        step3.transform.Find("mune").GetComponent<UISprite>().spriteName = dev_SpriteInfo["mune"].spriteName;
        step3.SetActive(true);
    }

    public void Close(GameObject step1, GameObject step3)
    {
        step1.SetActive(true);
        step3.SetActive(false);
    }

    public void Share(GameObject obj, GameObject step1, GameObject step3)
    {
        step1.SetActive(true);
        step3.SetActive(false);

        // Sharing runs only on iPhone and Android players; elsewhere this only returns to step1.
        // The message includes the name label that UnAcitiveTruePar filled.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            WXShare.singleton.ShareToTimeline(obj, "我刚学会制作" + dev_LabelInfo["name"].text + ",来尝尝我的手艺吧！", WXShare.ShareType.Cookbook);
        }
    }

    public void AcitiveTruePar(int start)
    {
        // Does nothing while the new-recipe panel is already active, so repeated calls do not
        // stack particles.
        if (!HuodeCaiPu.activeInHierarchy)
        {
            GameObject.Find("TaskCamParent/").transform.Find("7898798").gameObject.SetActive(true);

            GUIManager.singleton.UISkip(HuodeCaiPu);

            // The previous star particle is destroyed before the next one is created, so pstart
            // references at most one.
            if (null != pstart)
            {
                Destroy(pstart);
            }

            // The prefab is chosen by the star count placed in the path, so one prefab must exist
            // under that folder for each star value used.
            pstart = Resources.Load("Particle/UI/Caipu/caipuyanfa/" + start) as GameObject;
            pstart = Instantiate(pstart) as GameObject;
            pstart.transform.parent = HuodeCaiPu.transform.Find("Huodexincaipu");
            pstart.transform.localPosition = Vector3.zero;
            pstart.transform.localScale = Vector3.one;
        }
    }

    public void UnAcitiveTruePar()
    {
        // Stops every coroutine on this component, including a count-up still running.
        StopAllCoroutines();
        // The panel teardown runs only if HuodeCaiPu is showing, but DevelopCompelete is passed to
        // UISkip in either case.
        if (HuodeCaiPu.activeInHierarchy)
        {
            GameObject.Find("TaskCamParent/").transform.Find("7898798").gameObject.SetActive(false);
            GUIManager.singleton.UISkip(HuodeCaiPu);
            if (null != pstart)
            {
                Destroy(pstart);
            }
        }

        GUIManager.singleton.UISkip(DevelopCompelete);


        // Reads temp_dev_CookBookData and temp_dev_old_CookBookData, so Dev_ShowData must have
        // stored them first.
        var cookBookId = ItemDataManager.GetSinglenton().GetData(temp_dev_CookBookData.GetIntInfo(ECookBook.CookbookID)).AttributeId;

        step1.Find("name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(temp_dev_CookBookData.GetIntInfo(ECookBook.CookbookID)).Name;
        int star = CookBookDataManager.GetSinglenton().GetData(cookBookId).Star;
        for (int i = 0; i < star; i++)
        {
            step1.Find("Grid").GetChild(i).gameObject.SetActive(true);
        }

        for (int i = star; i < 5; i++)
        {
            step1.Find("Grid").GetChild(i).gameObject.SetActive(false);
        }

        step1.Find("Grid").GetComponent<UIGrid>().Reposition();







        step1.Find("mune").GetComponent<UISprite>().spriteName = temp_dev_CookBookData.GetIntInfo(ECookBook.CookbookID).ToString();
        // Hides each new-value label and presets it to the old value, which is the state
        // WaittingTimeDevelop expects before it reveals and counts each stat.
        dev_LabelInfo["price"].gameObject.SetActive(false);
        dev_LabelInfo["price"].text = dev_LabelInfo["oldprice"].text = temp_dev_old_CookBookData.GetPrize().ToString();

        dev_LabelInfo["se"].gameObject.SetActive(false);
        dev_LabelInfo["se"].text = dev_LabelInfo["oldse"].text = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Color).ToString();

        dev_LabelInfo["xiang"].gameObject.SetActive(false);
        dev_LabelInfo["xiang"].text = dev_LabelInfo["oldxiang"].text = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Odour).ToString();

        dev_LabelInfo["wei"].gameObject.SetActive(false);
        dev_LabelInfo["wei"].text = dev_LabelInfo["oldwei"].text = temp_dev_old_CookBookData.GetIntInfo(ECookBook.Taste).ToString();




        dev_SpriteInfo["mune"].spriteName = temp_dev_CookBookData.GetIntInfo(ECookBook.CookbookID).ToString();
        dev_LabelInfo["name"].text = ItemDataManager.GetSinglenton().GetData(temp_dev_CookBookData.GetIntInfo(ECookBook.CookbookID)).Name;

        int star_1 = CookBookDataManager.GetSinglenton().GetData(cookBookId).Star;
        // The same star grid update as for step1, applied to tempStep2 with the star count read
        // again from the same record.
        for (int i = 0; i < star_1; i++)
        {
            tempStep2.Find("Grid").GetChild(i).gameObject.SetActive(true);
        }

        for (int i = star_1; i < 5; i++)
        {
            tempStep2.Find("Grid").GetChild(i).gameObject.SetActive(false);
        }

        tempStep2.Find("Grid").GetComponent<UIGrid>().Reposition();
    }
}
