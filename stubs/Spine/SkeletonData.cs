// Stand-in for Spine's SkeletonData, Skeleton, Animation, Event and EventData (no Spine runtime here): the host builds the data (animation names, durations, timeline events) instead of loading exported JSON.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
	public class SkeletonData
	{
		internal List<Animation> animations = new List<Animation>();
		internal List<EventData> events = new List<EventData>();

		public Animation FindAnimation(string animationName)
		{
			return animations.Find(a => a.name == animationName);
		}

		public EventData FindEvent(string eventDataName)
		{
			return events.Find(e => e.name == eventDataName);
		}

		/// Host-side builder: an animation of the given length with timeline events (time, event name).
		public Animation AddAnimation(string animationName, float duration, params (float time, string name)[] timeline)
		{
			List<Event> fired = new List<Event>();
			foreach (var key in timeline.OrderBy(k => k.time))
			{
				EventData data = FindEvent(key.name);
				if (data == null)
				{
					data = new EventData(key.name);
					events.Add(data);
				}
				fired.Add(new Event(key.time, data));
			}
			Animation animation = new Animation(animationName, fired, duration);
			animations.Add(animation);
			return animation;
		}
	}

	public class Skeleton
	{
		internal SkeletonData data;

		public Skeleton(SkeletonData data)
		{
			this.data = data;
		}
	}

	public class Animation
	{
		internal string name;
		internal float duration;
		internal List<Event> timeline;
		public string Name { get { return name; } }

		public Animation(string name, List<Event> timeline, float duration)
		{
			this.name = name;
			this.timeline = timeline;
			this.duration = duration;
		}
	}

	public class EventData
	{
		internal string name;

		public EventData(string name)
		{
			this.name = name;
		}

		public override string ToString() { return name; }
	}

	public class Event
	{
		internal EventData data;
		internal float time;
		public EventData Data { get { return data; } }

		public Event(float time, EventData data)
		{
			this.time = time;
			this.data = data;
		}

		public override string ToString() { return data.name; }
	}
}
