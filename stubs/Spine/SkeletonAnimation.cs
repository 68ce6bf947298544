// Stand-in for spine-unity's SkeletonDataAsset, SkeletonRenderer and SkeletonAnimation (no Spine runtime here): Awake builds the skeleton and an AnimationState from the asset's data, Update advances the state by Time.deltaTime * timeScale.
using UnityEngine;

namespace Spine.Unity
{
	public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

	/// Holds the skeleton data the host builds (in Unity it is read from exported JSON).
	public class SkeletonDataAsset : ScriptableObject
	{
		public SkeletonData skeletonData;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (skeletonData == null && !quiet)
			{
				Debug.LogError("Spine: SkeletonDataAsset " + name + " has no skeleton data");
			}
			return skeletonData;
		}
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		[System.NonSerialized] public Skeleton skeleton;
		[System.NonSerialized] public bool valid;

		public virtual void Awake()
		{
			Initialize(false);
		}

		/// Without an asset or data the skeleton stays null and valid false.
		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
			{
				return;
			}
			skeleton = null;
			valid = false;
			SkeletonData data = skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData(false);
			if (data != null)
			{
				skeleton = new Skeleton(data);
				valid = true;
			}
		}

		// A copy rebuilds its own skeleton and state in its Awake, as the runtime state is not serialised.
		protected internal override Component CloneComponent()
		{
			SkeletonRenderer copy = (SkeletonRenderer)base.CloneComponent();
			copy.skeleton = null;
			copy.valid = false;
			return copy;
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized] public AnimationState state;
		public bool loop;
		public float timeScale = 1f;
		[SerializeField] private string _animationName;
		public event SkeletonRendererDelegate OnAnimationRebuild;

		/// For a host building objects in code: AddComponent already ran Awake, so this initialises with the asset.
		public static SkeletonAnimation AddToGameObject(GameObject gameObject, SkeletonDataAsset skeletonDataAsset)
		{
			SkeletonAnimation skeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
			skeletonAnimation.skeletonDataAsset = skeletonDataAsset;
			skeletonAnimation.Initialize(false);
			return skeletonAnimation;
		}

		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
			{
				return;
			}
			base.Initialize(overwrite);
			state = null;
			if (!valid)
			{
				return;
			}
			state = new AnimationState(skeleton.data);
			if (!string.IsNullOrEmpty(_animationName))
			{
				state.SetAnimation(0, _animationName, loop);
			}
			if (OnAnimationRebuild != null)
			{
				OnAnimationRebuild(this);
			}
		}

		void Update()
		{
			if (valid)
			{
				state.Update(Time.deltaTime * timeScale);
			}
		}

		protected internal override Component CloneComponent()
		{
			SkeletonAnimation copy = (SkeletonAnimation)base.CloneComponent();
			copy.state = null;
			copy.OnAnimationRebuild = null;
			return copy;
		}
	}
}
