/*
 * Drives a radial fill image and an optional minutes:seconds countdown text from elapsed time. A
 * caller starts the timer with SetStartTimer or SetDateTime, which set the maximum and the elapsed
 * time and turn on ticking. Each Update adds the frame time, clamps at the maximum and redraws
 * through SetFillerSizeTime. On the frame the maximum is reached, it stops ticking and invokes
 * OnCompleteMethods once. AddValue and Clear change the fill directly and leave the timer state
 * alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using ProgressBar;

public class ProgressBar_RadialTimer : MonoBehaviour
{
    [System.Serializable]
    public class OnCompleteEvent : UnityEvent { }

    public GameObject			m_ObjProgressBar;

    public int					m_IndexNo;
    public Button				m_Button;
    [SerializeField]
    private Image               m_ImageFill;
    [SerializeField]
    private Text                m_TimeText;

    private float				m_MaxTime;
    private float               m_ValueTime;
    private bool                m_IsCheckTime;

    public OnCompleteEvent OnCompleteMethods;

    private void Awake()
    {
        // Without an assigned image, uses the Image on the same GameObject.
        if (m_ImageFill == null)
        {
            m_ImageFill = GetComponent<Image>();
        }

        m_MaxTime	= 0;
        m_ValueTime = 0;
        m_IsCheckTime = false;
        SetFillerSizeTime();
    }

    public void SetStartTimer(float MaxTime)
    {
        m_IsCheckTime = true;
        m_MaxTime = MaxTime;
        m_ValueTime = 0;
    }

    public void SetDateTime(DateTime startTime, float MaxTime)
    {
        m_IsCheckTime = true;
        m_MaxTime = MaxTime;
        TimeSpan timeDiff = DateTime.Now - startTime;        
        // A start time older than MaxTime makes the next Update clamp and complete in its first
        // frame.
        m_ValueTime = (float)timeDiff.TotalSeconds;
    }

    void Update()
    {
        if (m_IsCheckTime == true)
        {
            m_ValueTime += Time.deltaTime;
            if (m_ValueTime >= m_MaxTime)
            {
                m_ValueTime = m_MaxTime;
                m_IsCheckTime = false;
            }

            // Redraws before invoking the listeners, so they see the full fill and the cleared
            // text.
            SetFillerSizeTime();

            if (m_IsCheckTime == false)
            {
                OnCompleteProgressBar();
            }
        }
    }

    public void SetFillerSizeTime()
    {
        if (m_TimeText)
        {
            string TimeText = string.Empty;
            if (m_MaxTime > m_ValueTime)
            {
                // Rounds the remaining time up, so a partial second still shows; 90 max and 5.2
                // elapsed leave 84.8, which shows as 1:25.
                int NumberOfSeconds                 = Mathf.CeilToInt(m_MaxTime - m_ValueTime);
                int NumberOfMin                     = NumberOfSeconds / 60;
                int NumberOfSec                     = NumberOfSeconds - NumberOfMin * 60;

                TimeText = string.Format("{0:0}:{1:00}", NumberOfMin, NumberOfSec);                
            }
            // The text is set to empty once the time runs out.
            m_TimeText.text = TimeText;
        }

        if (m_ImageFill)
        {
            float TimeValue = 0;
            // Guards the zero MaxTime set in Awake against division by zero.
            if (m_MaxTime > 0)
            {
                TimeValue = m_ValueTime / m_MaxTime;
            }
            m_ImageFill.fillAmount = TimeValue;
        }
    }

    public void OnCompleteProgressBar()
    {
        if (OnCompleteMethods != null)
        {
            OnCompleteMethods.Invoke();
        }
    }

    public float AddValue(float value)
    {
        // Does not change the elapsed time, so a running timer overwrites this on its next Update;
        // returns the value read back from the Image.
        m_ImageFill.fillAmount += value;
        return m_ImageFill.fillAmount;

    }

    public void Clear()
    {
        m_ImageFill.fillAmount = 0;
    }
}
