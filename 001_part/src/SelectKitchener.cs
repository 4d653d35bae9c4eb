/*
 * Remembers which chef the player clicked in a list and highlights only that item. On confirm, it
 * copies the chef's name, star count, develop value and head and body sprites into the info panel
 * of whichever panel is active: strengthen or development. It also hands the employee ID to that
 * panel's singleton. Then it calls GUIManager.UISkip on this object's grandparent and destroys the
 * list entries under this object. OnEnable clears the choice, so a confirm without a fresh click
 * only shows a prompt.
 */
using UnityEngine;

public class SelectKitchener : MonoBehaviour {
    /// <summary>
    /// Null until OnClick runs, and reset every time the component is enabled.
    /// </summary>
    private raltavioGameObjectEmployee m_raltavioEmployeeData = null;
	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        m_raltavioEmployeeData = null;
    }
    public void OnClick(raltavioGameObjectEmployee raltavioEmployeeData, GameObject item)
    {
        m_raltavioEmployeeData = raltavioEmployeeData;

        // The clicked item's parent name is the key into dicGrids. Every sprite in that grid is
        // hidden and then only the clicked one is shown, which works as the selection highlight.
        Transform parentTF = CookBookRoot.instance.dicGrids[item.transform.parent.name].transform;
        foreach (Transform temp in parentTF)
        {
            temp.GetComponent<UISprite>().enabled = false;
        }
        item.GetComponent<UISprite>().enabled = true;
    }

    public void SelectKitchenerOk()
    {
        // Returns before touching any panel, so nothing is written and nothing is destroyed.
        if (m_raltavioEmployeeData == null)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "选择一个厨师吧！", null, null);
            return;
        }
        int Id = m_raltavioEmployeeData.EmployeeID;
        string name = m_raltavioEmployeeData.ItemData.Name;
        int develop = m_raltavioEmployeeData.Develop;

        // The strengthen panel is checked first. If neither panel object is active, no info is
        // filled in, but the UISkip call and the destruction of children below still run.
        if (CookBookRoot.instance.QiangHuaObj.activeSelf)
        {
            CookStrengthen.instance.employeeID = Id;
            Transform cookInfo = CookStrengthen.instance.uiEvents["kitchenerInfo"];
            int star = m_raltavioEmployeeData.Data.Star;
            // Grid child i is shown for i below star and hidden from star up to 4. For example,
            // star 3 shows children 0 to 2 and hides 3 and 4. Grid therefore needs at least five
            // children.
            for (int i = 0; i < star; i++)
            {
                cookInfo.Find("Grid").GetChild(i).gameObject.SetActive(true);
            }
            for (int i = star; i < 5; i++)
            {
                cookInfo.Find("Grid").GetChild(i).gameObject.SetActive(false);
            }
            // Lays the grid out again after its children were switched on or off.
            cookInfo.Find("Grid").GetComponent<UIGrid>().Reposition();
            cookInfo.Find("name").GetComponent<UILabel>().text = name;
            cookInfo.Find("yanfa").GetComponent<UILabel>().text = develop.ToString();
            // Sex only picks the body sprite. The head always uses the item icon looked up by
            // employee ID, and MakePixelPerfect resizes both widgets to their sprites' native
            // size.
            if (m_raltavioEmployeeData.Data.Sex == ESex.Female)
            {
                cookInfo.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(Id).Icon;
                cookInfo.Find("body").GetComponent<UISprite>().spriteName = "ygyf_04";

                cookInfo.Find("head").GetComponent<UISprite>().MakePixelPerfect();
                cookInfo.Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                cookInfo.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(Id).Icon;
                cookInfo.Find("body").GetComponent<UISprite>().spriteName = "ygyf_14";

                cookInfo.Find("head").GetComponent<UISprite>().MakePixelPerfect();
                cookInfo.Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }
            foreach (Transform temp in transform)
            {
                Destroy(temp.gameObject);
            }
        }
        else if (CookBookRoot.instance.DevelopObj.activeSelf)
        {
            CookDevelopment.instance.employeeID = Id;
            Transform cookInfo = CookDevelopment.instance.uiEvents["kitchenerInfo"];
            cookInfo.Find("cs_name").GetComponent<UILabel>().text = name;
            // This branch reads the star count from EmployeeDataManager by ID, not from the
            // employee's own Data.
            int star = EmployeeDataManager.GetSingleton().GetData(Id).Star;
            for (int i = 0; i < star; i++)
            {
                cookInfo.Find("Grid").GetChild(i).gameObject.SetActive(true);
            }
            for (int i = star; i < 5; i++)
            {
                cookInfo.Find("Grid").GetChild(i).gameObject.SetActive(false);
            }
            cookInfo.Find("Grid").GetComponent<UIGrid>().Reposition();
            cookInfo.Find("cs_yf").GetComponent<UILabel>().text = develop.ToString();
            if (m_raltavioEmployeeData.Data.Sex == ESex.Female)
            {
                cookInfo.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(Id).Icon;
                cookInfo.Find("body").GetComponent<UISprite>().spriteName = "ygyf_04";

                // Instead of MakePixelPerfect, only the head width and the body height are taken
                // from the atlas sprite; their other sides keep the size they had.
                cookInfo.Find("head").GetComponent<UIWidget>().width = cookInfo.Find("head").GetComponent<UISprite>().GetAtlasSprite().width;
                cookInfo.Find("body").GetComponent<UIWidget>().height = cookInfo.Find("body").GetComponent<UISprite>().GetAtlasSprite().height;
            }
            else
            {
                cookInfo.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(Id).Icon;
                cookInfo.Find("body").GetComponent<UISprite>().spriteName = "ygyf_14";

                cookInfo.Find("head").GetComponent<UIWidget>().width = cookInfo.Find("head").GetComponent<UISprite>().GetAtlasSprite().width;
                cookInfo.Find("body").GetComponent<UIWidget>().height = cookInfo.Find("body").GetComponent<UISprite>().GetAtlasSprite().height;
            }
        }
        GUIManager.singleton.UISkip(transform.parent.parent.gameObject, true, true, true, null, null);
        // Destroy takes effect at the end of the frame, so the entries disappear after this method
        // returns.
        foreach (Transform temp in transform)
        {
            Destroy(temp.gameObject);
        }
    }
}
