// Stand-in for Spine's AnimationState and TrackEntry (no Spine runtime here): tracks advance in Update(delta) and fire Start when set, Event as the track time passes each timeline event (every loop), Complete at each loop end and End when replaced or cleared.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public delegate void StartEndDelegate(AnimationState state, int trackIndex);
	public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class TrackEntry
	{
		internal bool started;
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float TimeScale { get; set; } = 1f;

		public override string ToString() { return Animation.name; }
	}

	public class AnimationState
	{
		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		public float TimeScale { get; set; } = 1f;
		public event StartEndDelegate Start, End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		/// An unknown name logs an error and leaves the track as it is (real Spine throws).
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.FindAnimation(animationName);
			if (animation == null)
			{
				Debug.LogError("Spine: animation not found: " + animationName);
				return null;
			}
			TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop };
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			TrackEntry old = tracks[trackIndex];
			tracks[trackIndex] = entry;
			if (old != null && End != null)
			{
				End(this, trackIndex);
			}
			if (Start != null)
			{
				Start(this, trackIndex);
			}
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= tracks.Count || tracks[trackIndex] == null)
			{
				return;
			}
			tracks[trackIndex] = null;
			if (End != null)
			{
				End(this, trackIndex);
			}
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				ClearTrack(i);
			}
			tracks.Clear();
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
				{
					continue;
				}
				// Events in (from, to] fire; a fresh entry also fires those at time 0.
				float from = entry.started ? entry.Time : float.NegativeInfinity;
				float to = entry.Time + delta * entry.TimeScale;
				entry.started = true;
				entry.Time = to;
				float duration = entry.Animation.duration;
				if (entry.Loop && duration > 0f)
				{
					for (int cycle = (int)(Math.Max(from, 0f) / duration); cycle <= (int)(to / duration); cycle++)
					{
						float end = (cycle + 1) * duration;
						if (!Fire(i, entry, cycle * duration, from, to) || (from < end && end <= to && !Completed(i, entry, cycle + 1)))
						{
							break;
						}
					}
				}
				else if (Fire(i, entry, 0f, from, to) && from < duration && duration <= to)
				{
					// A non-looping entry stays at its end until replaced or cleared.
					Completed(i, entry, 1);
				}
			}
		}

		// Fires the timeline events of one pass starting at offset; false once a callback replaced the entry.
		bool Fire(int trackIndex, TrackEntry entry, float offset, float from, float to)
		{
			foreach (Spine.Event e in entry.Animation.timeline)
			{
				float t = offset + e.time;
				if (e.time <= entry.Animation.duration && from < t && t <= to && Event != null)
				{
					Event(this, trackIndex, e);
					if (GetCurrent(trackIndex) != entry)
					{
						return false;
					}
				}
			}
			return true;
		}

		bool Completed(int trackIndex, TrackEntry entry, int loopCount)
		{
			if (Complete != null)
			{
				Complete(this, trackIndex, loopCount);
			}
			return GetCurrent(trackIndex) == entry;
		}

		/// The current animations' names, e.g. "Walk_E, Carry_E".
		public override string ToString()
		{
			List<string> names = new List<string>();
			foreach (TrackEntry entry in tracks)
			{
				if (entry != null)
				{
					names.Add(entry.ToString());
				}
			}
			return names.Count == 0 ? "<none>" : string.Join(", ", names);
		}
	}
}
