namespace ChartboostSDK
{
 public enum CBClickError
	{ 
		/// <summary>
		/// Values run from 0 in the order listed.
		/// </summary>
		UriInvalid, 
		UriUnrecognized, 
		AgeGateFailure, 
		Internal
	}

}
