using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public delegate T SendObject<T>();
