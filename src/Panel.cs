/*
 * Initializes the panel by running the base DUIPanel Init, then two hooks whose bodies are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Panel : DUI.DUIPanel
{

    public override void Init() {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms() {

    }

    private void AddListeners() {

    }

}
