using System;
using UnityEngine;

public class LoadingPaper : MonoBehaviour
{
    private int random;
    

    void Start ()
    {
        // Range with ints excludes the upper bound, so it is one past the last ID, which equals the count.
        random = UnityEngine.Random.Range(1, LoadingPaperManager.GetSinglenton().GetLoadingPaperCount() + 1);
        Debuger.Log("LoadingPaper = " + random);
        if (LoadingPaperManager.GetSinglenton().GetData(random) != null)
        {
            transform.GetComponent<UILabel>().text = LoadingPaperManager.GetSinglenton().GetData(random).Content;
        }
        else{
            Debuger.LogError("LoadingPaper GetData is null");
        }
    }
}
