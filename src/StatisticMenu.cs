/*
 * Shows player statistics as key/value rows on a menu panel. At Init, each Stat in the two
 * serialized arrays gets its own clone of a template row, stacked below the template, and then the
 * templates are hidden. Each Stat reads its value by reflection from the Game.playerStats field
 * named by _valueName. All rows are refreshed every time the panel is shown.
 */
using DUI;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class StatisticMenu : DUIPanel
{
    [Serializable]
    public class Stat
    {
        public string name;
        public string _valueName;
        public Text keyText;
        public Text valueText;
        public bool isTimeSpan;

        public void Update()
        {
            keyText.text = Local.__(name);

            // Only public instance fields are found, and when none matches the row shows "0". The
            // value is cast to int, so a field of another type throws here.
            var field = typeof(PlayerStats).GetField(_valueName, BindingFlags.Instance | BindingFlags.Public);
            string v = "0";
            if (field != null)
            {
                if (isTimeSpan)
                    v = Local.LocalizedTime((int)field.GetValue(Game.playerStats));
                else
                    v = ((int)field.GetValue(Game.playerStats)).ToString("N0", UIManager.SPACE_FORMAT_INFO);
            }


            valueText.text = v;
        }


        public void Init(RectTransform rect)
        {
            keyText = rect.FindChild("key").GetComponent<Text>();
            valueText = rect.FindChild("value").GetComponent<Text>();
        }
    }

    public Stat[] statsTotal;
    public Stat[] statsRecord;
    RectTransform statTotalRect;
    RectTransform statRecordRect;

    public override void Init()
    {
        base.Init();

        BindTramsforms();
        AddListeners();
    }

    void BindTramsforms()
    {
        statRecordRect = transform.FindChild("statRecord").GetComponent<RectTransform>();
        statTotalRect = transform.FindChild("statTotal").GetComponent<RectTransform>();

        for (int i = 0; i < statsTotal.Length; i++)
        {
            var stat = statsTotal[i];
            // The clone is made while the template is still active, so it stays active after the
            // template is deactivated at the end.
            RectTransform statRect = GameObject.Instantiate(statTotalRect);
            stat.Init(statRect);
            statRect.SetParent(transform);
            statRect.localScale = new Vector3(1, 1, 1);
            // Rows stack downward by the template height: with a height of 40, row 2 sits at y =
            // -80.
            statRect.anchoredPosition = new Vector2(statTotalRect.anchoredPosition.x, i * -statTotalRect.sizeDelta.y);

            stat.Update();
        }
        for (int i = 0; i < statsRecord.Length; i++)
        {
            var stat = statsRecord[i];
            RectTransform statRect = GameObject.Instantiate(statRecordRect);
            stat.Init(statRect);
            statRect.SetParent(transform);
            statRect.localScale = new Vector3(1, 1, 1);
            statRect.anchoredPosition = new Vector2(statRecordRect.anchoredPosition.x, i * -statRecordRect.sizeDelta.y);

            stat.Update();
        }

        statTotalRect.gameObject.SetActive(false);
        statRecordRect.gameObject.SetActive(false);

    }

    void AddListeners()
    {
        onShow += UpdateStats;
    }

    public void UpdateStats()
    {
        // Copied from the completed-objectives count first, so the reflected objectivesCompleted
        // field is current when the rows read it.
        Game.playerStats.objectivesCompleted = Game.playerStats.objectiveStats.completedObjectives.Count;

        for (int i = 0; i < statsTotal.Length; i++)
        {
            statsTotal[i].Update();
        }
        for (int i = 0; i < statsRecord.Length; i++)
        {
            statsRecord[i].Update();
        }
    }
}
