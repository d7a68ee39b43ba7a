/*
 * Declares an Animator-category FSM action that finishes immediately on state entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Animator)]
	public class AnimatorLoop : FsmStateAction
	{
		public override void OnEnter()
		{
			base.Finish();
		}
	}
}
