using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "new employee" notice: when the player gains an employee while this panel is up, the
/// employee is added to it and its name shown (label "Name").
/// </summary>
public class PersonNew : MonoBehaviour
{
    public static PersonNew instance;

    public UILabel nameLabel;
    public List<raltavioGameObjectEmployee> newEmployees = new List<raltavioGameObjectEmployee>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowPersonNew(raltavioGameObjectEmployee InEmployee)
    {
        if (InEmployee == null)
        {
            return;
        }
        newEmployees.Add(InEmployee);
        if (nameLabel == null)
        {
            Transform label = transform.Find("Name");
            if (label != null)
            {
                nameLabel = label.GetComponent<UILabel>();
            }
        }
        if (nameLabel != null)
        {
            nameLabel.text = InEmployee.EmployeeName;
        }
    }
}
