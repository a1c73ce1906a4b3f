/*
 * Shows the first three current objectives in three child objective bars. Init must run before
 * UpdateObjectives: it finds the named child transforms, caches their DUIObjectiveBar components
 * and initialises each bar. UpdateObjectives then previews entries zero to two of
 * Game.objectiveStats.currentObjectives, one per bar.
 */
using System.Collections.Generic;
using DUI;
using UnityEngine;

public class PauseObjectivesMenu : MonoBehaviour
{

    public void Init()
    {
        this.BindTramsforms();
    }

    /// <summary>
    /// Binds the tramsforms.
    /// </summary>
    private void BindTramsforms()
    {
        // Each child name must match exactly, or the lookup yields nothing and GetComponent fails.
        this.firstBar = base.transform.FindChild("first_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
        this.secondBar = base.transform.FindChild("second_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
        this.thirdBar = base.transform.FindChild("third_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
        this.firstBar.Init();
        this.secondBar.Init();
        this.thirdBar.Init();
    }

    public void UpdateObjectives()
    {
        // The list needs at least three entries; any beyond the third are not shown.
        List<Objective> objs = Game.objectiveStats.currentObjectives;

        this.firstBar.SetPreview(objs[0]);
        this.secondBar.SetPreview(objs[1]);
        this.thirdBar.SetPreview(objs[2]);
    }

    #region properties

    public DUIObjectiveBar firstBar { get; private set; }

    public DUIObjectiveBar secondBar { get; private set; }

    public DUIObjectiveBar thirdBar { get; private set; }


    #endregion
}
