/*
 * Moves each background layer by the camera's movement since the previous frame, scaled per axis
 * by that layer's factor. ParallaxLayers, ParallaxFactorX and ParallaxFactorY are read by the same
 * index, so both factor arrays need at least as many entries as there are layers.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour {

    public Transform[] ParallaxLayers;
    public float[] ParallaxFactorX, ParallaxFactorY;

    Transform cameraTransform;
    Vector3 lastCameraPosition;

    void Awake() {
        cameraTransform = Camera.main.transform;
    }

    void Start () {
        lastCameraPosition = cameraTransform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        cameraTransform = Camera.main.transform;

        // Only the X and Y change is used; camera movement in Z is ignored. For example, if the
        // camera moves 2 units right and the layer's X factor is 0.5, the layer moves 1 unit
        // right.
        Vector2 parallax = (Vector2)(cameraTransform.position - lastCameraPosition);

        for (int layerIndex = 0; layerIndex < ParallaxLayers.Length; layerIndex++)
        {
            float parallaxedX = ParallaxLayers[layerIndex].position.x + parallax.x * ParallaxFactorX[layerIndex];
            float parallaxedY = ParallaxLayers[layerIndex].position.y + parallax.y * ParallaxFactorY[layerIndex];
            Vector3 backgroundTargetPosition = new Vector3(parallaxedX, 
                                                            parallaxedY,
                                                            ParallaxLayers[layerIndex].position.z);

            ParallaxLayers[layerIndex].position = backgroundTargetPosition;
        }

        // Storing the position after the layers move means the next frame's change covers only
        // that frame.
        lastCameraPosition = cameraTransform.position;
    }
}
