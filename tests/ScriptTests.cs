/*
 * Unit checks of small scripts on stub objects: Encoder's base64 round trip and MD5 hex,
 * DeselectEvent passing its data to listeners, F3DCameraData reading a camera, and F3DModifier's
 * empty defaults.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void EncoderRoundTripsAndHashes()
    {
        Assert.Equal("YWJj", Encoder.Encode("abc"));
        // A non-ASCII string checks that encoding and decoding lose no characters.
        Assert.Equal("Größe ✓", Encoder.Decode(Encoder.Encode("Größe ✓")));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encoder.MD5("abc"));
    }

    [Fact]
    public void DeselectForwardsTheEventDataToTheListeners()
    {
        DeselectEvent deselect = new GameObject("Field").AddComponent<DeselectEvent>();
        BaseEventData received = null;
        deselect.onDeselect.AddListener(data => received = data);
        var sent = new BaseEventData();

        deselect.OnDeselect(sent);

        Assert.Same(sent, received);
    }

    [Fact]
    public void CameraDataReadsTheCameraAndItsNode()
    {
        var camObject = new GameObject("MainCamera");
        Camera camera = camObject.AddComponent<Camera>();
        camera.fieldOfView = 45;
        camera.nearClipPlane = 0.5f;
        camera.farClipPlane = 200;
        camObject.transform.position = new Vector3(1, 2, 3);
        var data = new F3DCameraData();

        data.initialize(camObject);

        Assert.Same(camera, data.camera);
        // The object has no F3DNode yet, so cameraNode is null. After one is added, a second
        // initialize picks it up.
        Assert.Null(data.cameraNode);
        Assert.Equal(("MainCamera", 45f, 0.5f, 200f), (data.camName, data.fov, data.nearclip, data.farclip));
        // The matrix carries the position in its last column, with m33 equal to 1.
        Assert.Equal((1f, 2f, 3f, 1f), (data.transform.m03, data.transform.m13, data.transform.m23, data.transform.m33));

        F3DNode node = camObject.AddComponent<F3DNode>();
        data.initialize(camObject);
        Assert.Same(node, data.cameraNode);
    }

    [Fact]
    public void ModifierIsEmpty()
    {
        var modifier = new F3DModifier();
        Assert.Equal(F3DModifierType.None, modifier.type);
        Assert.Equal((0, 0, ""), (modifier.GetNumberBones(), modifier.GetNumberVertices(), modifier.GetBoneName(0, 0)));
    }
}
