/*
 * Animates a radial Image fill toward a target value. The setters store that target as m_Value,
 * clamped to 0–1 from percentages. Each frame Update moves TransitoryValue toward the target at
 * ProgressSpeed per second, writing the fill amount and a "NN %" label. When TriggerOnComplete is
 * set and the display settles at full, it fires OnCompleteMethods.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using ProgressBar.Utils;

namespace ProgressBar
{
    [RequireComponent(typeof(Image))]
    public class ProgressRadialBehaviour : MonoBehaviour, IIncrementable, IDecrementable
    {
        Image m_Fill;

        [SerializeField]
        Text m_AttachedText;            // Text with Number Value on it
        float m_Value;                  // Highignt Number Value

        public float ProgressSpeed;     // Speed of Animation
        public bool TriggerOnComplete;  // Trigger OnCompleteMethodss
        [SerializeField]
        OnCompleteEvent OnCompleteMethods;

        public float Value
        {
            // Reports whole percent; for example, m_Value 0.456 returns 46.
            get { return Mathf.Round(m_Value * 100f); }
            set { SetFillerSizeAsPercentage(value); }
        }

        public float TransitoryValue { get; private set; }

        public bool isDone
        {
            // Exact equality works because every setter clamps to exactly 1f.
            get { return m_Value == 1f; }
        }
        public bool isPaused
        {
            // True once the displayed value has caught up with the target.
            get { return TransitoryValue == m_Value; }
        }

        LanguageManager lm;

        void Start()
        {
            lm = LanguageManager.Instance;
            m_Fill = GetComponent<Image>();
            m_Value = 0.0f;             // Ask Value
            SetFillerSize(0f);          // Set initial Value
        }

        void Update()
        {
            // For example, with ProgressSpeed 0.5 a fill going from 0 to 1 takes 2 s; a step that
            // passes the target is snapped back onto it.
            if (TransitoryValue != m_Value)
            {
                float sign = m_Value - TransitoryValue;

                if (sign > 0)
                {
                    TransitoryValue = TransitoryValue + ProgressSpeed * Time.deltaTime;
                    if (TransitoryValue >= m_Value)
                    {
                        TransitoryValue = m_Value;
                    }
                }
                else if (sign < 0)
                {
                    TransitoryValue = TransitoryValue - ProgressSpeed * Time.deltaTime;
                    if (TransitoryValue <= m_Value)
                    {
                        TransitoryValue = m_Value;
                    }
                }

                if (TransitoryValue >= 1f) { TransitoryValue = 1f; }
                else if (TransitoryValue < 0f) { TransitoryValue = 0f; }

                SetFillerSize(TransitoryValue);
                // This fires on the frame the display lands on 1; later frames skip the whole
                // block, because the two values are then equal.
                if (TriggerOnComplete && isPaused && isDone)
                    OnComplete();

                if (m_AttachedText && m_AttachedText.text == "Whip!")
                {
                    m_AttachedText.text = lm.GetTextValue("whip") + "!";
                }
            }
        }

        public void SetFillerSize(float fill)
        {
            // For example, a fill of 0.5 shows "50 %".
            if (m_AttachedText)
                m_AttachedText.text = Mathf.RoundToInt(fill * 100f).ToString() + " %";

            m_Fill.fillAmount = fill;
        }

        public void SetFillerSizeAsPercentage(float Percent)
        {
            // Takes a percentage and clamps it; for example, 150 becomes 1.0 and -20 becomes 0.
            m_Value = Percent / 100f;

            if (m_Value < 0.0f)
                m_Value = 0.0f;
            else if (m_Value > 1)
                m_Value = 1.0f;
        }

        public void OnComplete()
        {
            OnCompleteMethods.Invoke();
        }

        /// <summary>
        /// inc is in percent points; for example, IncrementValue(10) at 0.95 gives 1.05, which
        /// clamps to 1.
        /// </summary>
        public void IncrementValue(float inc)
        {
            m_Value += inc / 100f;
            if (m_Value > 1f)
            {
                m_Value = 1f;
            }
        }

        public void DecrementValue(float dec)
        {
            // Percent points again; the result is clamped at 0.
            m_Value -= dec / 100f;
            if (m_Value < 0f)
            {
                m_Value = 0f;
            }
        }
    }
}
