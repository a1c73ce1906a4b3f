using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
