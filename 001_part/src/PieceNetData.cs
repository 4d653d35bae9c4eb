using System;
using SimpleJson;

/// <summary>
/// A recipe piece the player holds, as the server sends it: its fields by EPiece, and its help slots, each an
/// array read by ETempPiece. SystemDataManager.m_PieceNetDataDic keeps them by piece id.
/// </summary>
public class PieceNetData
{
    JsonArray m_Piece;
    JsonArray m_TempPiece;

    public PieceNetData(JsonArray InPiece, JsonArray InTempPiece)
    {
        m_Piece = InPiece;
        m_TempPiece = InTempPiece ?? new JsonArray();
    }

    public int GetIntInfo(EPiece eInfo)
    {
        return Convert.ToInt32(m_Piece[(int)eInfo]);
    }

    public int GetIntTempInfo(int index, ETempPiece eInfo)
    {
        return Convert.ToInt32(((JsonArray)m_TempPiece[index])[(int)eInfo]);
    }
}
