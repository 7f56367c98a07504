/*
 * Runs a swipe-charged bar split into segments. UpdateMe, driven by its owner each frame, starts
 * recording pointer samples when a touch begins outside UI, and stops when the mouse button is
 * released. The horizontal swipe speed then feeds a coroutine that advances the fill, slowed by
 * per-segment time warp and compounding deceleration. When the motion dies or the fill is full,
 * Charged reports the segment reached, and the bar shrinks back. New swipes are not started while
 * that runs. Reward objects are parented under segments and tracked by segment index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex;
using Brivabex.Sl;
using Idle.Data;
using Idle.Vis;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Idle.Battle
{
	public class Arrow : MonoGod, IArrow
	{
		public event Action<int> Charged;

		[SerializeField] private GameObject rewardPrefab;

		[SerializeField] private RectTransform fillContainer;

		/// <summary>
		/// The children of "Segments" in hierarchy order; index i matches SegmentsLengthList[i].
		/// </summary>
		private List<RectTransform> segments;

		private float currentProgress = 0;

		private ArrowModeDefinition settings;

		private List<Sample> touchSamples;

		private bool touchMoving;
		private bool touchUp;

		/// <summary>
		/// Maps a segment index to its reward object. AddReward asserts at most one reward per
		/// segment.
		/// </summary>
		private List<KeyValuePair<int, GameObject>> rewards;
		private bool paused = false;
		/// <summary>
		/// Floor for the fill fraction, so the bar never shrinks to zero width.
		/// </summary>
		private float minArrowProgress = 0.02f;

		float maxFillWidth;

		private VisualFactory factory;

		protected override void AwakeMe()
		{
			Transform segmentsGo = transform.Find("Segments");
			segments = new List<RectTransform>();
			for (int i = 0; i < segmentsGo.childCount; i++)
			{
				segments.Add(segmentsGo.GetChild(i) as RectTransform);
			}

			factory = FindObjectOfType<VisualFactory>();
			maxFillWidth = fillContainer.sizeDelta.x;
			rewards = new List<KeyValuePair<int, GameObject>>();
			touchSamples = new List<Sample>();
			SetSliderProgress(0);
		}

		/// <summary>
		/// Only the first SegmentsLengthList.Count segments stay active. For example, 5 children
		/// with 3 lengths leaves children 3 and 4 hidden.
		/// </summary>
		public void Init(ArrowModeDefinition settings)
		{
			this.settings = settings;

			for (int i = 0; i < segments.Count; i++)
			{
				segments[i].gameObject.SetActive(i < settings.SegmentsLengthList.Count);
			}
		}

		public void SetPaused(bool paused)
		{
			this.paused = paused;
		}

		public void UpdateRewardCounter(ArrowReward reward, int counter, int total)
		{
			// Looks the reward up by GameObject name, which AddReward set to reward.Name. It
			// displays what remains: total 5 with counter 2 shows 3.
			int i = rewards.FindIndex(x => x.Value.name == reward.Name);
			Dbg.Get().Assert(i != -1, "No such reward " + reward.Name + " found in Arrow");
			TextMeshProUGUI tmp = rewards[i].Value.GetComponentInChildren<TextMeshProUGUI>();
			tmp.text = (total - counter).ToString();
		}

		/// <summary>
		/// Critical: Segment MUST be free of other reward BEFORE calling the method.
		/// </summary>
		public void AddReward(int segmentIndex, ArrowReward reward)
		{
			Dbg.Get().Assert(!rewards.Exists(x => x.Key == segmentIndex), "There is already reward in segment " + segmentIndex);
			var rewardGO = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(rewardPrefab);
			rewardGO.name = reward.Name;
			rewardGO.transform.SetParentAndReset(segments[segmentIndex]);

			ArrowRewardItem item = rewardGO.GetComponent<ArrowRewardItem>();
			item.Icon.sprite = factory.LoadIcon(reward.Type);
			item.Init(reward);

			rewards.Add(new KeyValuePair<int, GameObject>(segmentIndex, rewardGO));
		}

		public void PickReward(int segmentIndex)
		{
			Dbg.Get().Assert(rewards.Exists(x => x.Key == segmentIndex), "There is no reward in segment " + segmentIndex);
			int idx = rewards.FindIndex(x => x.Key == segmentIndex);
			// The Pick coroutine runs on this component. The entry is removed at once, so the
			// segment is free again before the animation ends.
			StartCoroutine(rewards[idx].Value.GetComponent<ArrowRewardItem>().Pick());
			rewards.RemoveAt(idx);
		}

		public void RemoveReward(int segmentIndex)
		{
			Dbg.Get().Assert(rewards.Exists(x => x.Key == segmentIndex), "There is no reward in segment " + segmentIndex);
			int idx = rewards.FindIndex(x => x.Key == segmentIndex);
			rewards[idx].Value.GetComponent<ArrowRewardItem>().Remove();
			rewards.RemoveAt(idx);
		}


		bool sliderInAction = false;

		public void UpdateMe(float dt)
		{
			if (paused)
				return;

			if (!sliderInAction)
			{
				// A swipe starts only on a touch that begins off UI and when no visual touch event
				// was flagged this frame. The end of the swipe is detected by mouse-button
				// release.
				if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began &&
				    !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) &&
				    !BattleEventSystem.Instance.VisualTouchEvent)
				{
					touchSamples.Clear();
					touchMoving = true;
				}
				else if (Input.GetMouseButtonUp(0) && touchMoving)
					touchUp = true;
			}


			if (touchMoving)
			{
				// Keeps at most one sample per frame.
				if (touchSamples.Count == 0 || touchSamples[touchSamples.Count - 1].Frame != Time.frameCount)
					touchSamples.Add(new Sample(Time.frameCount, Time.unscaledTime, Input.mousePosition));
			}

			if (touchUp)
			{
				touchUp = false;
				touchMoving = false;
				// Speed is horizontal pixels over unscaled seconds. For example, 300 px in 0.15 s
				// gives 2000 px/s before the multiplier. A leftward swipe gives a negative speed,
				// skips the charge loop, and lands at progress 0.
				float time = touchSamples[touchSamples.Count - 1].Time - touchSamples[0].Time;
				float dist = touchSamples[touchSamples.Count - 1].Position.x - touchSamples[0].Position.x;
				float speed = dist / time;
				StartCoroutine(StartArrowCharge(speed * settings.InitialSpeedMultiplier));
			}
		}

		private IEnumerator StartArrowCharge(float speed)
		{
			sliderInAction = true;
			float deceleration = settings.SpeedDeceleration;
			float totalDistance = 0;
			float startTime = Time.time;
			currentProgress = 0;

			// Stops once speed falls to 0.1 or below, or when the fill is full.
			while (speed > 0.1f && currentProgress < 1)
			{
				// Time warp of the current segment scales elapsed time, so motion through that
				// segment slows.
				float timeWarp = settings.TimeSlowDownList[GetSegmentIndex(currentProgress)];
				float dt = Time.deltaTime * timeWarp;
				totalDistance += speed * dt;
				currentProgress = Mathf.Min(1, totalDistance / settings.IdealDistance);
				SetSliderProgress(currentProgress);
				int segmentIndex = GetSegmentIndex(currentProgress);
				// Deceleration compounds multiplicatively each frame by the current segment's
				// factor.
				deceleration *= settings.SegmentsSlowdownList[segmentIndex];
				speed -= deceleration * dt;
				yield return 0;
			}

			FinishTouch();
			yield return StartCoroutine(ResetProgress());
			sliderInAction = false;
		}


		private int FinishTouch()
		{
			int idx = GetSegmentIndex(currentProgress);
			// Listeners receive the landed segment index, or -1 if progress passes the sum of all
			// lengths.
			Charged(idx);
			return idx;
		}


		/// <summary>
		/// Lengths are percentages accumulated in order. For example, lengths 30, 50, 20 at
		/// progress 0.6 (60) give totals 30, then 80, so the result is index 1.
		/// </summary>
		private int GetSegmentIndex(float progress01)
		{
			float progress = progress01 * 100f;
			float total = 0;
			for (int i = 0; i < settings.SegmentsLengthList.Count; i++)
			{
				total += settings.SegmentsLengthList[i];
				if (total >= progress)
					return i;
			}

			return -1;
		}

		private void SetSliderProgress(float progress)
		{
			if (progress < minArrowProgress)
			{
				progress = minArrowProgress;
			}
			var size = fillContainer.sizeDelta;
			size.x = progress * maxFillWidth;
			fillContainer.sizeDelta = size;
		}

		private float GetProgress()
		{
			return (fillContainer.sizeDelta.x / maxFillWidth);
		}

		private IEnumerator ResetProgress()
		{
			yield return new WaitForSeconds(0.2f);
			// After a 0.2 s pause, the fill drops by a fifth of its current size per frame. For
			// example, 0.5 shrinks in steps of 0.1 until it reaches the minimum.
			float scaleStep = GetProgress() / 5;
			while (true)
			{
				float progress = Mathf.Max(0, GetProgress() - scaleStep);
				SetSliderProgress(progress);
				if (progress <= minArrowProgress)
					break;
				yield return 0;
			}
		}

		private class Sample
		{
			public int Frame;
			public float Time;
			public Vector3 Position;

			public Sample(int frame, float time, Vector3 position)
			{
				Frame = frame;
				Time = time;
				Position = position;
			}
		}

		private static Vector3 ScreenToWorld(Vector2 pos)
		{
			return Camera.main.ScreenToWorldPoint(pos);
		}
	}
}
