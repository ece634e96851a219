using UnityEngine;

/// <summary>
/// Follows the player on X and Z only; the camera keeps the height it had, so the Y of the offset
/// only matters at Start.
/// </summary>
public class ChasingCamera : MonoBehaviour {
    public Camera _Camera;
    public Light _Light_A;
    public Light _Light_B;
    public float[] _Arr_LightIntensity_A;
    public float[] _Arr_LightIntensity_B;
    public Color[] _Arr_BackgroundColor;

    public Transform _Tr_Target;
    public float _Float_Speed;
    public Vector3 _Vec3_OffSet;

    public void Init(int themaIndex)
    {
        // themaIndex indexes all three arrays, so each must hold an entry for every theme.
        _Camera.backgroundColor = _Arr_BackgroundColor[themaIndex];
        _Light_A.intensity = _Arr_LightIntensity_A[themaIndex];
        _Light_B.intensity = _Arr_LightIntensity_B[themaIndex];
    }

    void Start()
    {
        transform.position = _Vec3_OffSet;
    }

    void LateUpdate()
    {
        if(_Tr_Target == null)
        {
            // The target is looked up lazily and this frame is skipped, so the camera does not
            // move on the first frame it finds the player.
            _Tr_Target = FindObjectOfType<Player>().transform;
            return;
        }

        // The blend factor is speed plus deltaTime, not a product; with speed 0.1 and a 60 fps
        // frame it is about 0.117, and Lerp clamps anything above 1. The camera eases toward the
        // player plus the offset.
        Vector3 blended = Vector3.Lerp(transform.position, _Tr_Target.position + _Vec3_OffSet, _Float_Speed + Time.deltaTime);

        transform.position = new Vector3(blended.x, transform.position.y, blended.z);
    }
}
