/*
 * Sets the "ChangeCard" trigger on this object's Animator and passes each TriggerChangeCard call
 * on to TriggerToChangeCard listeners.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Quests.View
{
	public class DailyQuestCardAnimView : MonoBehaviour
	{
		/// <summary>
		/// The empty default handler lets the event be raised with no subscribers.
		/// </summary>
		public event Action TriggerToChangeCard = delegate { };
		private Animator _animator;

		private void Awake()
		{
			// StartChangeCard needs this Animator, so it must be on the same GameObject.
			_animator = GetComponent<Animator>();
		}

		public void StartChangeCard()
		{
			_animator.SetTrigger("ChangeCard");
		}

		[UsedImplicitly]
		public void TriggerChangeCard()
		{
			TriggerToChangeCard();
		}
	}
}
