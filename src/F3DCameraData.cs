using UnityEngine;


/// <summary>
/// Camera structure. For more camera properties goto Unity UnityEngine Camera and read the camera API document.
/// </summary>

public class F3DCameraData
{

    public Camera camera;
    public string camName;
	public float fov;
	public float nearclip;
	public float farclip;
	public Matrix4x4 transform;
    public F3DNode cameraNode;
	
	public void initialize(GameObject camObject)
	{

        // The object must carry a Camera component, or reading its fields throws; cameraNode may
        // be null.
        Camera cam = camObject.GetComponent<Camera>();
        camera = cam;
        cameraNode = camObject.GetComponent<F3DNode>();
        camName = camObject.name;
        fov = cam.fieldOfView;
        nearclip = cam.nearClipPlane;
        farclip = cam.farClipPlane;
        transform = camObject.transform.localToWorldMatrix;

    }
}
