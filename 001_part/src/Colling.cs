/*
 * Debug GUI that animates a counter made of digit sprites toward a typed total. Each Upload press
 * adds the typed integer to the last target and starts ShowMainUINumber. That coroutine reads the
 * number shown from the sprites, redraws it centred, then steps toward the target once per frame.
 * Each step goes through ShowNumRolling, which adds to one digit and carries into the next sprite.
 * Sprites hold one digit each with the lowest digit first, and a '-' sprite follows the digits of
 * a negative number.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Colling : MonoBehaviour {

	public UISprite[] InSprite=new UISprite[10];
	private int StrOldNum=0;
	private string commandString = string.Empty;

	void OnGUI()
	{

		commandString = GUI.TextField(new Rect(0, Screen.height - 50, Screen.width / 4, 50), commandString, 600);

		if (GUI.Button(new Rect(0, Screen.height - 100, 100, 30), "Upload"))
		{
			// Convert.ToInt32 throws on text that is not an integer, and then no coroutine starts.
			int number=System.Convert.ToInt32(commandString);
			StartCoroutine(ShowMainUINumber(number+StrOldNum));
		}

	}


	IEnumerator ShowMainUINumber(int InNum){
		StrOldNum=InNum;
		int oldNum=0;
		int nowNum=Math.Abs(InNum);

		string numStr=nowNum.ToString();
		int nsLength=numStr.Length;
		// Up to six slots are used, unless the target has more digits; then the whole array is
		// used.
		int sprLength= nsLength> 6 ? InSprite.Length:6;
		int j=0;
		// Rebuilds the shown value from enabled sprites in slot order with ascending powers of
		// ten; it stops at '-', and a '10' or '-10' sprite restarts the weight.
		for (int i = 0; i < sprLength; i++)
		{
			if (InSprite[i].enabled)

			{
				if(InSprite[i].spriteName=="-")
					break;
				if("10"==InSprite[i].spriteName||"-10"==InSprite[i].spriteName)
					j=0;
				else{
					oldNum+=Convert.ToInt32(InSprite[i].spriteName)*(int)System.Math.Pow(10,j);
					j++;
				}
			}
		}
		// Centres the digits: a 3-digit number in 6 slots starts at index 1. The number shown moves
		// there before it rolls.
		int index=(sprLength-nsLength)/2;
		int length=index+nsLength;
		string oldStr=oldNum.ToString();
		for (int i = 0; i < sprLength; i++)
		{
			InSprite[i].enabled=i>=index&&i<index+oldStr.Length;
			InSprite[i].spriteName=InSprite[i].enabled?oldStr[oldStr.Length-1-i+index].ToString():"0";
		}
		int difference= nowNum-oldNum;
		Debuger.LogError(difference+"__"+nowNum+"__"+oldNum);
		int positiveOrNegative= difference<0?-1:1;
		difference=System.Math.Abs(difference);
		if((nowNum==0)&&(oldNum==0))
		{
			ShowNumRolling (InSprite,index,string.Empty,0,positiveOrNegative);
		}
		else
		{
			string prefixStr=string.Empty;
			if(InNum<0)
			{
				prefixStr="-";
				InSprite[length].enabled=true;
				InSprite[length].spriteName="-";
			}
			// Large differences move in chunks: outAdd is 1/9, so a 3-digit difference steps by
			// 111, then 11, then 1. For example, 250 takes two steps of 111, two of 11 and six of
			// 1, which is ten frames instead of 250.
			if(difference>45)
			{
				float outAdd=1f/(19f-10f);
				int dLength=difference.ToString().Length;

				for(int k=dLength;k>0;k--)
				{
					int outAddNum=(int)(outAdd*System.Math.Pow(10,k));
					int count=difference/outAddNum;
					Debuger.LogError(difference+"__"+outAddNum+"__"+count);
					outAddNum*=positiveOrNegative;
					for(int i=0;i<count;i++)
					{
						yield return 0;


						ShowNumRolling (InSprite,index,prefixStr,outAddNum,positiveOrNegative);
					}
					difference-=count*outAddNum*positiveOrNegative;
				}
			}
			else
			{

				Debuger.LogError(difference);
				for(int i=0;i<difference;i++)
				{
					yield return 0;
					ShowNumRolling (InSprite,index,prefixStr,positiveOrNegative,positiveOrNegative);

				}
			}
		}

		yield return 0;

	}
	/// <summary>
	/// Adds InAddNum to the digit at InIndex and passes any carry to the next slot recursively.
	/// Counting up, 8 + 5 leaves 3 and carries 1. Counting down, the digit wraps into 0..9 and a
	/// negative borrow is passed on: 2 - 5 = -3 leaves 7 and passes -1.
	/// </summary>
	void ShowNumRolling(UISprite[] InSprite,int InIndex,string InPrefix,int InAddNum,int InPositiveOrNegative)
	{
		int jishuN =System.Convert.ToInt32(InSprite[InIndex].spriteName)+InAddNum;
		InSprite[InIndex].enabled=true;
		Debuger.LogError("_______________"+InIndex);
		if(InPositiveOrNegative==1)
		{
			if(jishuN<10)
			{
				InSprite[InIndex].spriteName=InPrefix+jishuN;
			}
			else
			{
				int jinwei=jishuN/10;
				InSprite[InIndex].spriteName=InPrefix+jishuN%10;
				ShowNumRolling(InSprite,++InIndex,InPrefix,jinwei,InPositiveOrNegative);
			}
		}
		else
		{
			if(jishuN>-1)
			{
				InSprite[InIndex].spriteName=InPrefix+Math.Abs(jishuN);
			}
			else
			{
				int jinwei=(jishuN-((jishuN%10+10)%10))/10;
				InSprite[InIndex].spriteName=InPrefix+((jishuN%10+10)%10);
				Debuger.LogError("__"+jishuN+"__"+jinwei+"__"+(-jinwei)+"__"+(10-Math.Abs(jishuN%10))+"__"+InIndex);
				ShowNumRolling(InSprite,++InIndex,InPrefix,jinwei,InPositiveOrNegative);
			}
		}
	}
}
