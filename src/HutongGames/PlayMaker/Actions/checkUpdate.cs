/*
 * Posts a package ID as a form field to a URL, reads the reply as a version number and compares it
 * with a stored version to fire one of three FSM events. OnEnter starts the coroutine. A network
 * error sends failed. Otherwise the parsed number is written to versionNew before the comparison.
 */
using System.Collections;
using UnityEngine;
using HutongGames.PlayMaker;
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    public class checkUpdate : FsmStateAction
    {
        private FsmOwnerDefault owner;
        public FsmString urlPost;
        public FsmString packID;
        public FsmInt versionOld;
        public FsmInt versionNew;
        public FsmEvent updateNow;
        public FsmEvent noUpdate;
        public FsmEvent failed;
        
        public override void OnEnter()
        {
            StartCoroutine(checkversion());
        }

        IEnumerator checkversion()
        {
            WWWForm form = new WWWForm();

            // The server receives the ID under the field name "PackageID".
            form.AddField("PackageID", packID.Value);

              using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(urlPost.Value, form))
                {
                    yield return www.Send();

                    if (www.isNetworkError)
                {
                    Fsm.Event(failed);
                    yield break;
                        
                    }
                    else
                    {

                    Debug.Log(www.downloadHandler.text);
                    int parsedVersion;
                    // A body that is not an integer leaves parsedVersion at 0, which gives noUpdate
                    // whenever versionOld is 0 or more.
                    int.TryParse(www.downloadHandler.text, out parsedVersion);

                    versionNew.Value = parsedVersion;
                    yield return versionNew.Value;
                    // Only a strictly greater version counts: with versionOld 3, a reply of "3"
                    // gives noUpdate and "4" gives updateNow.
                    if (versionNew.Value > versionOld.Value)
                    {
                        Fsm.Event(updateNow);
                        yield break;          
                    }
                    else
                    {
                        Fsm.Event(noUpdate);
                          yield break;    
                    }
                 }      
              }         

        }
    }
}
