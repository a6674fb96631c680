/*
 * Loops a two-phase attention effect on a UI element until Stop is called. Each cycle runs a
 * damped scale wobble, a pause, a colour fade from the flash colour to the default, and another
 * pause. Play and Stop share isPlaying and the coroutine handle, and Stop restores the default
 * colour and unit scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OfferwallPanelAnimation : MonoBehaviour
{
    [Header("Color settings")]
    [SerializeField]
    private Color colorFlash = Color.red;

    [SerializeField]
    private Color colorDefault = Color.white;

    [Header("Setting the duration")]
    [Range(0, 25)]
    [SerializeField]
    private float _timeFlashing = 1.0f;

    [Range(0, 25)]
    [SerializeField]
    private float _timeOscillation = 1.5f;

    [Range(0, 25)]
    [SerializeField]
    private float _pauseBetweenAnimation = 2.5f;

    private const float E = 2.7182817f;
    private const float Amplitude = 0.15f;
    private const float Attenuation = 5.0f;
    private const float OscillationFrequency = 40.0f;

    [SerializeField]
    private CanvasRenderer canvasRenderer;

    [SerializeField]
    private Transform transformScale;

    private bool isPlaying;
    private Coroutine coroutineAnimation;


    public void Play()
    {

        // Stopping the earlier loop first keeps two loops from writing scale and colour at the
        // same time.
        if (coroutineAnimation != null)
        {
            StopCoroutine(coroutineAnimation);
        }

        isPlaying = true;
        coroutineAnimation = StartCoroutine(PlayAnimation());
    }

    public void Stop()
    {
        isPlaying = false;

        if (coroutineAnimation != null)
        {
            StopCoroutine(coroutineAnimation);
            coroutineAnimation = null;
        }

        canvasRenderer.SetColor(colorDefault);
        transformScale.localScale = Vector3.one;
    }

    private IEnumerator PlayAnimation()
    {
        // The pause length is read once per Play, so inspector changes apply only from the next
        // Play.
        WaitForSeconds yieldPause = new WaitForSeconds(_pauseBetweenAnimation);

        while (isPlaying)
        {
            yield return StartCoroutine(ScaleAnimationCoroutine());

            yield return yieldPause;


            yield return StartCoroutine(ColorAnimationCoroutine());

            yield return yieldPause;
        }
    }

    private IEnumerator ColorAnimationCoroutine()
    {
        float counterTime = 0;

        // With _timeFlashing at 0 the loop never runs, so there is no division by zero and the
        // colour snaps to default. Halfway through the duration, the colour sits midway between
        // flash and default.
        while (isPlaying && counterTime < _timeFlashing)
        {
            counterTime += Time.deltaTime;

            canvasRenderer.SetColor(Color.Lerp(colorFlash, colorDefault, counterTime / _timeFlashing));

            yield return null;
        }

        // The isPlaying checks let an inner coroutine that is still running after Stop end without
        // overwriting the values Stop restored.
        if (isPlaying)
        {
            canvasRenderer.SetColor(colorDefault);
        }
    }

    private IEnumerator ScaleAnimationCoroutine()
    {
        float counterTime = 0f;

        while (isPlaying && counterTime < _timeOscillation)
        {
            counterTime += Time.deltaTime;
            float amplitude = 1.0f + GetOscillation(counterTime);
            transformScale.localScale = Vector3.one * amplitude;

            yield return null;
        }

        if (isPlaying)
        {
            transformScale.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// An exponentially damped cosine: at 0 s it returns 0.15, giving scale 1.15, and at 0.5 s it
    /// is about 0.15 × 0.082 × 0.41 ≈ 0.005.
    /// </summary>
    private float GetOscillation(float value)
    {
        return Amplitude * Mathf.Pow(E, -value * Attenuation) * Mathf.Cos(OscillationFrequency * value);
    }
}
