// Stand-in for PlayMaker's runtime (HutongGames.PlayMaker, PlayMakerFSM): actions, events and global
// variables. There are no states to move between: an event sent is written out through Debug.Log.
using System.Collections;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum ActionCategory { Animator, Level, Logic }

    public class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    public class Fsm
    {
        public void Event(FsmEvent fsmEvent) => Debug.Log("Fsm event " + fsmEvent.name);
    }

    public class FsmEvent
    {
        public string name;
        public FsmEvent(string name) { this.name = name; }
    }

    public class FsmString { public string Value; }
    public class FsmInt { public int Value; }
    public class FsmTexture { public Texture Value; }
    public class FsmOwnerDefault { }

    /// <summary>One variable a name, made on first use, as the globals asset would hold it.</summary>
    public class FsmVariables
    {
        public static FsmVariables GlobalVariables = new FsmVariables();
        readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        T Get<T>(string name) where T : new()
        {
            if (!variables.TryGetValue(name, out var variable)) variables[name] = variable = new T();
            return (T)variable;
        }

        public FsmInt GetFsmInt(string name) => Get<FsmInt>(name);
        public FsmString GetFsmString(string name) => Get<FsmString>(name);
        public FsmTexture GetFsmTexture(string name) => Get<FsmTexture>(name);
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm = new Fsm();
        public bool Finished;

        public virtual void OnEnter() { }

        public void Finish()
        {
            Finished = true;
            Debug.Log(GetType().Name + " finished");
        }

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    public void SendEvent(string eventName) => Debug.Log(gameObject.name + " FSM event " + eventName);
}
