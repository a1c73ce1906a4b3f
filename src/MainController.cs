/*
 * MonoBehaviour whose Start and Update are empty; it does nothing.
 */
using UnityEngine;

public class MainController : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {

    }
}
