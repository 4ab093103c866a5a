/*
 * Dresses the car on the win screen in the player's chosen colour, decal and model lights, and
 * sets the level selector back to 1.
 */
using UnityEngine;

public class CarWinScreen : MonoBehaviour {

    // Use this for initialization
    void Start() {
        SetColor(Globals.playerColors[Globals.chosenColor], Globals.playerDecals[Globals.chosenModel], Globals.chosenModel);
        Globals.level = 1;
    }

    public void SetColor(Material c, Material d, int lightsPres){
        // Renderer.materials returns a copy, so slot 0 gets the colour material and slot 2 the
        // decal in that array, and the whole array is then written back.
        Material[] mat = transform.FindChild("CarGraphics").renderer.materials;
        mat[0] = c;
        mat[2] = d;
        transform.FindChild("CarGraphics").renderer.materials = mat;

        // lightsPres is a zero-based model index, so model 0 enables the child LightsCar1. Each of
        // the four lights is switched on with autoOff set, so LensFlareLight fades it from full to
        // dark over its switchSpeed.
        Transform lightsT = transform.FindChild("Lights").transform.FindChild("LightsCar" + (lightsPres + 1));
        lightsT.gameObject.SetActive(true);

        Transform lightSCar = lightsT.FindChild("StopLightL");
        lightSCar.gameObject.SetActive(true);
        _lightStopL = lightSCar.GetComponent<LensFlareLight>();
        _lightStopL.autoOff = true;

        lightSCar = lightsT.FindChild("StopLightR");
        lightSCar.gameObject.SetActive(true);
        _lightStopR = lightSCar.GetComponent<LensFlareLight>();
        _lightStopR.autoOff = true;

        lightSCar = lightsT.FindChild("ReverseLightL");
        lightSCar.gameObject.SetActive(true);
        _lightRevL = lightSCar.GetComponent<LensFlareLight>();
        _lightRevL.autoOff = true;

        lightSCar = lightsT.FindChild("ReverseLightR");
        lightSCar.gameObject.SetActive(true);
        _lightRevR = lightSCar.GetComponent<LensFlareLight>();
        _lightRevR.autoOff = true;
    }

    LensFlareLight _lightStopL, _lightStopR, _lightRevL, _lightRevR;
}
