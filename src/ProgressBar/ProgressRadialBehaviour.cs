using UnityEngine;
using UnityEngine.UI;

using ProgressBar.Utils;

namespace ProgressBar
{
	/// <summary>
	/// Animates the Image fill toward a target held in 0..1. The target can jump at once, while the
	/// visible fill moves toward it at ProgressSpeed per second, e.g. 0.5 takes 2 s from empty to
	/// full.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class ProgressRadialBehaviour : MonoBehaviour, IIncrementable, IDecrementable
	{

	  	private Image m_Fill;
		private float m_Value;

		/// <summary>
		/// Optional.
		/// A unity UI Text to write the current value of the progress bar. 
		/// </summary>
		[SerializeField]
	  	public Text AttachedText;

		/// <summary>
		/// Will the script update the text or not.
		/// </summary>
		public bool UpdateAttachedText;

		/// <summary>
		/// Gets or sets the value per second that will be added to the progress bar. From 0 to 1
		/// If Value per second is 0.1, it will take 10s to fill the radial shape
		/// </summary>
		/// <value>The progress speed.</value>
		public float ProgressSpeed;

		/// <summary>
		/// Value between 0f and 100f. Immediatly change the fill amount.
		/// </summary>
		/// <value>The value.</value>
		public float Value
		{
			get 
			{
				// Reports percent, rounded: an internal 0.456 reads as 46.
				return Mathf.Round(m_Value * 100);
			}
			set 
			{
				// Takes percent and moves only the target; Update then animates the visible fill
				// toward it.
				SetFillerSizeAsPercentage(value);
			}
		}

		/// <summary>
		/// Value filled in the circle. From 0 to 1
		/// </summary>
		/// <value>The transitory value.</value>
		public float TransitoryValue { get; private set; }

		public bool isDone {
			get 
			{
				return (m_Value == 1);
			}
		}

		public bool isPaused {
			get
			{
				return (TransitoryValue == m_Value);
			}
		}

		/// <summary>
		/// If true, the method OnComplete will be triggered when the progress bar is done.
		/// When the bar is done but is being animated, OnComplete is not triggered.
		/// </summary>
		public bool TriggerOnComplete;
		[SerializeField]
		private OnCompleteEvent OnCompleteMethods;

		// Use this for initialization
		void Start ()
		{
			UpdateAttachedText = true;
			m_Fill = GetComponent<Image>();
			m_Value = 0;
			SetFillerSize(0);
		}

		// Update is called once per frame
		void Update ()
		{
			// Runs only while the visible fill differs from the target, so nothing happens once
			// they meet.
			if (TransitoryValue != m_Value)
			{
				float Diff = m_Value - TransitoryValue;
				if (Diff > 0) // Si il faut ajouter
				{
					// ON ajoute
					TransitoryValue += ProgressSpeed * Time.deltaTime;
					// Mais il ne faut pas dépasser
					if (TransitoryValue >= m_Value)
						TransitoryValue = m_Value;
				}
				else if (Diff < 0)
				{
					TransitoryValue -= ProgressSpeed * Time.deltaTime;
					if (TransitoryValue <= m_Value)
						TransitoryValue = m_Value;
				}
				// On vérifie si la prog n'a pas dépassé 0, ou 1
				if (TransitoryValue >= 1)
					TransitoryValue = 1;
				else if (TransitoryValue < 0)
					TransitoryValue = 0;

				SetFillerSize(TransitoryValue);

				// Fires on the frame the fill lands on a full target; after that the values match
				// and this block is skipped, so it fires once per arrival.
				if (TriggerOnComplete && isPaused && isDone)
				{
					OnComplete();
				}
			}
		}

		/// <summary>
		/// Sets the filler size as percentage. Range of percent is 0 - 1
		/// </summary>
		/// <param name="fill">Fill.</param>
		public void SetFillerSize(float fill)
		{
			if (AttachedText && UpdateAttachedText) // If there is no defined text to fill, we don't update it !
				AttachedText.text = Mathf.RoundToInt(fill * 100) + " %";
			m_Fill.fillAmount = fill;
		}

		public void SetFillerSizeAsPercentage(float Percent)
		{
			// Percent is clamped, e.g. 150 gives 1 and -20 gives 0.
			m_Value = Percent / 100;
			if (m_Value < 0f)
				m_Value = 0f;
			else if (m_Value > 1f)
				m_Value = 1f;
		}

		public void OnComplete()
		{
			OnCompleteMethods.Invoke();
		}



		public void IncrementValue(float inc)
		{
			// Same percent units as Value: inc 10 adds 0.1. Only the upper bound is clamped here.
			m_Value += inc / 100;
			if (m_Value > 1f)
				m_Value = 1f;
		}

		public void DecrementValue (float dec)
		{
			m_Value -= dec/100;
			if (m_Value < 0)
				m_Value = 0;
		}
	}
}
