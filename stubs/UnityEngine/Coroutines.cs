// Stand-in for UnityEngine's coroutine classes (no Unity here): Coroutine runs an IEnumerator step by step as the yielded instructions allow.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A scene load in progress: done once the load ran at the end of a frame.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		object wait;
		int frame;
		float until;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			c.Advance();
			return c;
		}

		// Runs the routine up to its next yield that has to wait; a yielded IEnumerator runs as a nested coroutine this one waits for.
		void Advance()
		{
			while (!done)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (done) return;
				if (!more)
				{
					Finish();
					return;
				}
				object y = routine.Current;
				if (y is IEnumerator) y = owner.StartCoroutine((IEnumerator)y, null);
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
				if (!(y is Coroutine && ((Coroutine)y).done)) return;
			}
		}

		void Finish()
		{
			done = true;
			running.Remove(this);
			foreach (Coroutine c in running.ToArray())
				if (c.wait == this && !c.done) c.Advance();
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (match(c)) c.done = true;
			running.RemoveAll(c => c.done);
		}

		// Resumes the coroutines whose wait is over: phase 0 after Update, 1 after each fixed step, 2 at the end of the frame.
		internal static void Run(int phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				object w = c.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == 2;
				else if (w is WaitForFixedUpdate) ready = phase == 1;
				else if (phase != 0) ready = false;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else if (w is WaitForSeconds) ready = Time.time >= c.until && Time.frameCount > c.frame;
				else ready = Time.frameCount > c.frame;
				if (ready) c.Advance();
			}
		}
	}
}
