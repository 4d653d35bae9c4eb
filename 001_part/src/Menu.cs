/*
 * Records one order: its desk, serving point, customer group, seats and handler, plus a dish index
 * and dish object. Three progress flags are packed into a BitArray indexed by EFlagIndex. The
 * constructor clears all three flags, so a new order starts not generated, not finished and not
 * ready to hand to the customer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu
{
    public int deskId;
    public Vector3 serverPoint;
    public CustomerGroup customer;
    public int menuId;
    public byte state;
	public Person handler;
	public List<int> seatId;


	public int FoodIndex;//送菜的菜品标识符
	public GameObject foodObj;//菜品obj

    /// <summary>
    /// The array length comes from EFlagIndex.Max. A new flag must take a value below Max, or Get
    /// and Set on it throw ArgumentOutOfRangeException.
    /// </summary>
    public BitArray mStateBits = new BitArray((int)EFlagIndex.Max);
    enum EFlagIndex
    {
        Generated = 0,          //是否已经出菜
        Finished = 1,           //是否已经送过菜
        CanGiveToCustom = 2,    //是否可以送菜

        Max = 3,
    }

    public bool IsGenerated
    {
        get { return mStateBits.Get((int)EFlagIndex.Generated); }
        set { mStateBits.Set((int)EFlagIndex.Generated, value); }
    }

    public bool IsFinished
    {
        get { return mStateBits.Get((int)EFlagIndex.Finished); }
        set{ mStateBits.Set((int)EFlagIndex.Finished, value); }
    }

    public bool IsCanGiveToCustom
    {
        get { return mStateBits.Get((int)EFlagIndex.CanGiveToCustom); }
        set { mStateBits.Set((int)EFlagIndex.CanGiveToCustom, value); }
    }



    public Menu(int mId, int dId, Vector3 serPoint, CustomerGroup custom, byte state, List<int> seatIds)
    {
        menuId = mId;
        deskId = dId;
        serverPoint = serPoint;
        customer = custom;
		seatId = seatIds;
        this.state = state;
        IsGenerated = false;
        IsFinished = false;
        IsCanGiveToCustom = false;
    }
}
