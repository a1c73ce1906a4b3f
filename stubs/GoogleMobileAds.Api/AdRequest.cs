using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest.Builder AddTestDevice(string deviceId) { throw new System.NotImplementedException(); }
			public AdRequest.Builder AddKeyword(string keyword) { throw new System.NotImplementedException(); }
			public AdRequest.Builder SetGender(Gender gender) { throw new System.NotImplementedException(); }
			public AdRequest.Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { throw new System.NotImplementedException(); }
			public AdRequest.Builder AddExtra(string key, string value) { throw new System.NotImplementedException(); }
			public AdRequest Build() { throw new System.NotImplementedException(); }
		}
	}
}
