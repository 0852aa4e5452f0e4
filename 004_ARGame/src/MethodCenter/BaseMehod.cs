/*
 * Tags methods with ActionMethodAttribute and gives MonoBehaviours a base that keeps the entries
 * MethodDistribution.SetActionAndFunc returns for them. OnDestroy walks those entries and
 * removes each one from MethodDistribution by its name, choosing Remove or RemoveFunc by the
 * delegate's type. UseMehod is static and forwards a name and its arguments to
 * MethodDistribution.UseActionMethod, so a caller needs no instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MethodCenter
{
	/// <summary>
	/// Define the <see cref="ActionMethodAttribute" />.
	/// </summary>
	public class ActionMethodAttribute : System.Attribute
	{
		internal string name;
		internal int i;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionMethodAttribute"/> class.
		/// </summary>
		public ActionMethodAttribute()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionMethodAttribute"/> class.
		/// </summary>
		/// <param name="n">The n<see cref="string"/>.</param>
		public ActionMethodAttribute(string n)
		{
			// The parameterless constructor leaves name null.
			name = n;
		}
	}

	/// <summary>
	/// Define the <see cref="BaseMehod" />.
	/// </summary>
	public class BaseMehod : MonoBehaviour
	{
        /// <summary>
        /// Stays null until BindObjectWithAllMethod runs; subclasses must call it, as UIManager
        /// does in Awake, for OnDestroy to remove anything.
        /// </summary>
        private List<MenthodDisEvent> _funcs;

        /// <summary>
        /// The OnDestroy.
        /// </summary>
        protected virtual void OnDestroy()
		{
			// An object that never bound has nothing to remove.
			if (_funcs == null)
			{
				return;
			}

			foreach (var item in _funcs)
			{
				// Entries whose delegate is neither an Action nor a Func taking
				// AllMehodRequestList are passed over.
				if (item.action is System.Action<AllMehodRequestList>)
				{
					MethodDistribution.Remove(item.key, item.action as System.Action<AllMehodRequestList>);
				}
				else if (item.action is System.Func<AllMehodRequestList, object>)
				{
					MethodDistribution.RemoveFunc(item.key, item.action as System.Func<AllMehodRequestList, object>);
				}
			}
		}

		/// <summary>
		/// The BindObjectWithAllMethod.
		/// </summary>
		protected void BindObjectWithAllMethod()
		{
			// OnDestroy depends on this stored list to undo the binding.
			_funcs = MethodDistribution.SetActionAndFunc(this);
		}

		/// <summary>
		/// The UseMehod.
		/// </summary>
		/// <param name="_name">The name<see cref="string"/>.</param>
		/// <param name="obj">The obj<see cref="object[]"/>.</param>
		public static void UseMehod(string _name, params object[] obj)
		{
			// Because of params, UseMehod("name") with no extra arguments passes an empty array
			// rather than null.
			MethodDistribution.UseActionMethod(_name, obj);
		}
	}
}
