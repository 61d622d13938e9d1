/*
 * Counts frames and reports frame-rate figures through FilterBase while its settings enable them.
 * Update counts frames, and one coroutine calls SubmitFpsStats every 30 seconds to send the
 * average. The other coroutine calls EvaluateCriticalFps at the configured interval and tallies
 * windows at or below the critical threshold. SubmitFpsStats sends that tally and resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandlerBase : MonoBehaviour
{
	/// <summary>
	/// These are static, so the frame count and its timestamp are shared by every HandlerBase
	/// instance.
	/// </summary>
	private static int s_FrameCounter = 0;
	private static float s_LastAverageSampleTime = 0.0f;

	private int m_FrameCriticalCounter = 0;
	private float m_LastCriticalSampleTime = 0.0f;
	/// <summary>
	/// Number of low-FPS windows since the last submit, shared across instances.
	/// </summary>
	private static int s_CriticalSampleCount = 0;

	public void Start()
	{
		StartCoroutine(SampleFPSAverage());
		StartCoroutine(SampleFPSCritical());
	}

	private IEnumerator SampleFPSAverage()
    {
		// The condition is checked again only after each wait, so switching the setting off or
		// losing settings ends the coroutine for good.
		while (Application.isPlaying && FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsAverage)
		{
			yield return new WaitForSeconds(30.0f);

			SubmitFpsStats();
		}
	}

    private IEnumerator SampleFPSCritical()
    {
		while (Application.isPlaying && FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsCritical)
        {
			yield return new WaitForSeconds(FilterBase.GetSettings().FpsCirticalSubmitInterval);

			EvaluateCriticalFps();
        }
    }

    public void Update()
    {
		if (FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsAverage)
			s_FrameCounter++;

		if (FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsCritical)
			m_FrameCriticalCounter++;
	}

    public static void SubmitFpsStats()
    {        
        if (FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsAverage)
        {
            var deltaTime = Time.unscaledTime - s_LastAverageSampleTime;

            // Example: 1800 frames over 30 seconds gives an average of 60; a gap of one second or
            // less keeps counting without sending.
            if (deltaTime > 1.0f)
            {
                var averageFPS = s_FrameCounter / deltaTime;

                s_LastAverageSampleTime = Time.unscaledTime;
                s_FrameCounter = 0;

                if (averageFPS > 0)
				    FilterBase.SubmitFPS(Utils.GetLevel(), (int)averageFPS);
			}
		}

		if (FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsCritical && s_CriticalSampleCount > 0)
		{            
			FilterBase.SubmitFPS(Utils.GetLevel(), s_CriticalSampleCount);

            s_CriticalSampleCount = 0;
		}
	}

	public void EvaluateCriticalFps()
    {
		if (FilterBase.GetSettings() != null && FilterBase.GetSettings().SubmitFpsCritical)
		{
			var deltaTime = Time.unscaledTime - m_LastCriticalSampleTime;

			if (deltaTime >= 1.0f)
			{
				var averageFPS = m_FrameCriticalCounter / deltaTime;

				m_LastCriticalSampleTime = Time.unscaledTime;

				m_FrameCriticalCounter = 0;

				// Example: 10 frames in 2 seconds is 5 FPS, which is counted when the threshold is
				// 5 or more.
				if (averageFPS <= FilterBase.GetSettings().FpsCriticalThreshold)
					s_CriticalSampleCount++;
			}
		}
	}
}
