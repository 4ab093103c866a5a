/*
 * Drives a light's flare sprite and optional Light component. Each Update turns the flare toward
 * Globals.mainCamera and sets its scale and _TintColor alpha to the intensity times a facing
 * factor. With autoOff set, the intensity decays by deltaTime/switchSpeed per frame, so it falls
 * from 1 to 0 in 0.1 s at the default switchSpeed. ForceLightOn, called every frame, raises it
 * twice as fast, capped at 1.
 */
using UnityEngine;

public class LensFlareLight : MonoBehaviour
{

	// LensFlare object
	private Transform _flare;
	private Color flareCol;
	
	public float switchSpeed = 0.1f;
	private float maxLightInt;

	private Light _light;

    private float _intensity;
    private float _dirIntensity;

    public bool autoOff = false;

    private Transform sph;

	// Use this for initialization
	void Start()
	{
		_flare = transform.FindChild("flareObj");
        _light = transform.GetComponent<Light>();

        sph = transform.FindChild("Sphere");
        sph.gameObject.SetActive(false);

		if (_light)
		{
			maxLightInt = _light.intensity;
		}

        _intensity = 1f;
        _dirIntensity = 1f;
        setIntensity(_intensity);
	}
	
	// Update is called once per frame
	void Update()
	{
        if (_flare)
        {
            _flare.transform.LookAt(Globals.mainCamera);
			
            // intenzita podla toho, kde je svetlo oproti kamere
            _dirIntensity = Vector3.Dot(Globals.mainCamera.forward, -transform.forward);

            setIntensity(_intensity);

            // The facing factor is 1 when the light points straight down the camera's view, 0 when
            // seen side-on, and negative when it faces away. For example, intensity 0.5 at a
            // factor of 0.8 gives a scale and alpha of 0.4.
            float finalInt = _intensity * _dirIntensity;

            flareCol = _flare.renderer.material.GetColor("_TintColor");

            // Set Tint, Tint scale
            flareCol.a = finalInt;
            _flare.localScale = new Vector3(finalInt, finalInt, finalInt);
            _flare.renderer.material.SetColor("_TintColor", flareCol);

			// The Light is only updated inside this block, so a light with no flareObj child keeps
			// its editor intensity and never fades.
			if (_light)
			{
				_light.intensity = maxLightInt * (_intensity);
			}

			if(autoOff){
				if(_intensity > 0){
					_intensity -= Time.deltaTime / switchSpeed;
					if(_intensity < 0){
						_intensity = 0;
					}
				}
			}
        }

    }

    public void setIntensity(float i)
    {
        _intensity = i;
    }
	public void ForceLightOn(){
		_intensity += Time.deltaTime / switchSpeed * 2f;
		if(_intensity > 1f){
			_intensity = 1f;
		}
	}
}
