/*
 * Runs a fan on click. Switching on ramps the blade rotation up and schedules wind, dust and an
 * animation through three DelayedMessage components created in Start. Switching off lets the
 * rotation coast down and stops the schedule, the animation and the emission. Update changes
 * degreesPerSecond by rotatingAcceleration per second toward maxHeliceSpeed or zero. The two
 * button transforms are sent Play and Reset in opposite pairs to show the current state.
 */
using UnityEngine;

public class Controlador_Ventilador : MonoBehaviour
{
    public RotateConstantly helice;
    public ParticleSystem vento;
    public ParticleSystem po;
    public AnimatorControl animationControl;

    public Transform botaoLigado;
    public Transform botaoDesligado;

    DelayedMessage startPo;
    DelayedMessage startVento;
    DelayedMessage startAnimation;

    public float maxHeliceSpeed = 1200.0f;
    public float rotatingAcceleration = 200.0f;

    bool rotating;
    bool initialized;

    // Use this for initialization
    void Start()
    {
        startPo = gameObject.AddComponent<DelayedMessage>();
        startVento = gameObject.AddComponent<DelayedMessage>();
        startAnimation = gameObject.AddComponent<DelayedMessage>();

        // The timers are kept and not auto-started, so SetOn can restart them with Reset and
        // SetOff can Stop them.
        startPo.autoDestroy = startVento.autoDestroy = startAnimation.autoDestroy = false;

        startAnimation.message = "Play";
        startPo.message = "ActivatePo";
        startVento.message = "ActivateVento";

        startPo.target = startVento.target = gameObject;
        startAnimation.target = animationControl.gameObject;

        startPo.autoRun = startVento.autoRun = startAnimation.autoRun = false;
        SetTimes();
        startPo.Stop();
        startVento.Stop();
        startAnimation.Stop();

        initialized = true;
    }

    void OnEnable()
    {
        animationControl.PlayAnimationAtNormalizedTime(0);
        animationControl.DelayedPause();
        // On the first enable this runs before Start, so SetOff returns early while the timers do
        // not yet exist.
        SetOff();
        helice.Stop();
        helice.degreesPerSecond = 0;
        po.Clear();
        po.enableEmission = false;
        vento.Clear();
        vento.enableEmission = false;
    }

    void Update()
    {
        if (rotating)
        {
            if (helice.degreesPerSecond < maxHeliceSpeed)
                helice.degreesPerSecond += rotatingAcceleration * Time.deltaTime;
        }
        else
        {
            if (helice.degreesPerSecond > 0)
            {
                helice.degreesPerSecond -= rotatingAcceleration * Time.deltaTime;
                if (helice.degreesPerSecond < 0)
                    helice.Stop();
            }
        }
    }

    public void SetOn()
    {
        if (!initialized)
            return;
        rotating = true;
        helice.Play();
        startPo.Reset();

        // SetTimes runs before Update has changed the speed, so the delays use the speed at the
        // moment of the click.
        SetTimes();
        startVento.Reset();
        startAnimation.Reset();

        botaoLigado.SendMessage("Reset");
        botaoDesligado.SendMessage("Play");
    }

    public void SetOff()
    {
        if (!initialized)
            return;
        rotating = false;

        startPo.Stop();
        startVento.Stop();
        startAnimation.Stop();

        animationControl.Pause();
        vento.enableEmission = false;
        po.enableEmission = false;

        botaoLigado.SendMessage("Play");
        botaoDesligado.SendMessage("Reset");
    }

    void SetTimes()
    {
        // With maxHeliceSpeed 1200 and rotatingAcceleration 200, accelerationTime is 3. From rest
        // windTime is 3, so wind starts after 3 s, and dust and animation after 6 s. At 600
        // degrees per second, windTime is 3 - 0.5 = 2.5.
        float accelerationTime = maxHeliceSpeed / (rotatingAcceleration * 2);
        float windTime = accelerationTime - helice.degreesPerSecond / maxHeliceSpeed;
        if (windTime < 0)
            windTime = 0;
        startVento.time = windTime;
        startPo.time = startAnimation.time = windTime + accelerationTime;
    }

    public void SingleClick()
    {
        if (rotating)
            SetOff();
        else
            SetOn();
    }

    void ActivatePo()
    {
        po.enableEmission = true;
    }

    void ActivateVento()
    {
        vento.enableEmission = true;
    }
}
