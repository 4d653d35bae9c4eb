/*
 * Holds one integer, written by SetFoodNetData and read back by GetFoodNetValue.
 */
using UnityEngine;

public class FindFoodNetData
{
    private int npcValue;

    public FindFoodNetData()
    {

    }

    public void SetFoodNetData(int value)
    {
        npcValue = value;
    }

    public int GetFoodNetValue()
    {
        return npcValue;
    }
}
