/*
 * Handles an iOS memory warning callback by logging the message, forcing a garbage collection and
 * then unloading assets no longer referenced.
 */
using UnityEngine;

public class MemoryWarningReciever : SingletonMonoBehaviourFast<MemoryWarningReciever>
{
    // iOS側から呼び出されるcallback 
    public void DidReceiveMemoryWarning(string message)
    {
		Debug.Log ("メモリやばいってよ:" + message);

		Debug.Log ("GCするよ");
		System.GC.Collect ();

		Debug.Log ("使ってなさそうなアセットを開放するよ");
		Resources.UnloadUnusedAssets ();
    }
}
