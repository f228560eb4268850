using UnityEngine;

/// <summary>
/// Renders cameras into textures for sharing, either on demand or through a shared buffer prepared
/// in Start.
/// </summary>
public class ScreenshotMaker : MonoBehaviour{
	public Camera cam;
	
	private static Texture2D m_image;
	private static RenderTexture m_renderTexture;
	private static Camera m_camera;
	/// <summary>
	/// False means a render happened and the shared texture has not yet been read back.
	/// </summary>
	private static bool m_ready=true;
	
	private static int m_imageWidth;
	private static int m_imageHeight;
	
	/// <summary>
	/// Takes a new image and stores it for later use. Works for BIG images. If you choose to render using several cameras,
	/// the new image will contain all of their renders layered in it.
	/// </summary>
	/// <param name="cameras">Cameras.</param>
	public static void InstantCapture(Camera[] cameras=null)
	{
		if(cameras==null){
			if(m_camera == null)
			{
				Debug.LogWarning("Warning: ScreenshotMaker not initialized. Add a camera from the inspector or attach this script to a camera.");
				return;	
			}
			
			m_ready=false;
			
			m_camera.targetTexture = m_renderTexture;
			m_camera.Render();
			m_camera.targetTexture = null;
			
		}else{
			int i;
			// Every camera renders into the same target, so later cameras draw over earlier ones.
			for(i=0; i<cameras.Length; i++){
				m_ready=false;
				
				cameras[i].targetTexture = m_renderTexture;
				cameras[i].Render();
				cameras[i].targetTexture = null;
			}
		}
	}
	
	/// <summary>
	/// This should be done inside a WaitForEndOfFrame() instruction. Otherwise the texture won't be used/seen.
	/// </summary>
	public static Texture2D GetImage()
	{
		// Pixels are read back only once per capture; later calls return the same texture.
		if(!m_ready){
			m_ready=true;
			
			// ReadPixels reads from the active render texture, so it must point at the shared
			// buffer first, and back at the screen after.
			RenderTexture.active = m_renderTexture;
			m_image.ReadPixels(new Rect(0,0, m_imageWidth, m_imageHeight),0,0, false);
			m_image.Apply();
			RenderTexture.active = null;
		}
		
		return m_image;
	}
	
	/// <summary>
	/// Takes a capture of the current screen with a specific width and height. Do not use for BIG images and always call this function
	/// inside a WaitForEndOfFrame() instruction, otherwise the camera won't have rendered anything yet and you would get a black screenshot.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	/// <param name="sizeMultiplier">Multiplier for the camera's size or field of view.</param>
	/// <param name="withCamera">Camera to render with.</param>
	public Texture2D Capture(int width, int height=0, float sizeMultiplier=1, Camera withCamera=null)
	{
		// A height of 0 keeps the screen aspect, e.g. width 512 on a 1920x1080 screen gives 288.
		if(height==0) height = Mathf.RoundToInt(Screen.height*((float)width/Screen.width));
		
		if(cam==null) cam = gameObject.camera;
		
		if (withCamera == null) withCamera = cam;
		
		bool cameraWasEnabled = withCamera.enabled;
		// A disabled camera is enabled for the render and restored afterwards.
		withCamera.enabled = true;
        
        float orthographicSize =withCamera.orthographicSize;
		float fov =withCamera.fieldOfView;
		
		SetupCameraSize(withCamera, sizeMultiplier);
		
		// A new render texture and image are created on every call; the render texture is destroyed
		// after the read and the caller owns the returned texture.
		RenderTexture rt = new RenderTexture(width, height, 24) ;
		Texture2D image = new Texture2D (width, height, TextureFormat.RGB24, false);
		
		withCamera.targetTexture = rt;
		withCamera.Render();
		
		RenderTexture.active = rt;
		
		image.ReadPixels(new Rect(0, 0, width, height), 0,0);
		image.Apply ();
		RenderTexture.active = null;
        
 		withCamera.targetTexture = null;
		Destroy(rt);
		
		withCamera.enabled = cameraWasEnabled;
		
		//change back
		if (sizeMultiplier != 1)
		{
			withCamera.orthographicSize =orthographicSize;
			withCamera.fieldOfView =fov;	
		}
		return image;
	}
	
	/// <summary>
	/// Creates the RenderTexture and the texture used for instant captures.
	/// </summary>
	void Start () {
		
		m_camera = (cam==null)?gameObject.camera:cam;
        
        if (m_renderTexture == null)
            {
                m_imageWidth = imageWidth;
                // Height follows screen aspect; e.g. 512 wide on 1280x720 gives 288.
                m_imageHeight = Mathf.RoundToInt(Screen.height * ((float)m_imageWidth / Screen.width));
                m_renderTexture = new RenderTexture(m_imageWidth, m_imageHeight, 24) ;
                m_image =  new Texture2D (m_imageWidth, m_imageHeight, TextureFormat.RGB24, false);
            }
	}
	
	/// <summary>
	/// A multiplier of 1 leaves the camera untouched; otherwise orthographic size or field of view
	/// is scaled.
	/// </summary>
	private void SetupCameraSize (Camera cam, float sizeMultiplier){
		if(sizeMultiplier != 1){
			if(cam.isOrthoGraphic){
				cam.orthographicSize *= sizeMultiplier;
			}else{
				cam.fieldOfView *= sizeMultiplier;
			}
		}
	}
	
	/// <summary>
	/// When using an instant capture, this is the maximum width of the final texture.
	/// You can set this in the inspector.
	/// You better not change this value from a class because the texture's size will be locked already.
	/// </summary>
	public int imageWidth=512;
}
