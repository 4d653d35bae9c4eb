using UnityEngine;

/// <summary>
/// One scenery row (Resources/Data/EnvironMentConfig.json). Every row also carries its season's
/// settings: season (0 to 3, in order of start), the month and day the season starts, the hours
/// at which day and night start, and the day and night light colours ("#RRGGBB" or "#RRGGBBAA"
/// in the file). listIndex says when the row acts (0 day starts, 1 night starts, 2 season starts,
/// 3 season ends), type how (1 colour the objects tagged tag, 2 show or hide them by isVisiable).
/// </summary>
public class EnvironMentConfigData
{
    public int ID;
    public int season;
    public int monthStart;
    public int dayStart;
    public int dayTimeStart;
    public int nightStart;
    public Color dayColor;
    public Color nightColor;
    public int listIndex;
    public int type;
    public string tag;
    public bool isVisiable;
}
