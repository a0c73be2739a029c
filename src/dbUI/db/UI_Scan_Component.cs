/*
 * Runs the scanning screen: it wires the toolbar buttons, then sets up the AR scene for the active
 * Conf.instance._interfaceSwitch mode (llq, product or graffiti). In llq mode it loads the first
 * preview model at once and places the AR camera. In the other two modes it switches Vuforia image
 * targets on or off by their IdentifyList value. Some buttons and the area panel are static so the
 * static TrackableEventHandler can reach them, and they hold whichever instance was built last.
 * Leaving goes through Conf.instance.panel, which builds the next screen and stores it in
 * Conf.instance.com.
 */
namespace dbUI.db{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_Scan_Component : GComponent
	{
		public const string URL = "ui://r9driiz0t5p71p";

		public GButton m_sound_btn;
		public GButton m_max_btn;
		public GButton m_min_btn;
		public UI_shensuo m_shensuo;
		public GButton m_up_btn;
		public static GButton m_back_btn;
		public GButton m_collection_btn;
		public GButton m_main_left_btn;
		public GButton m_main_right_btn;
		/// <summary>
		/// Static, like m_back_btn and m_model_close_btn, so TrackableEventHandler can change it
		/// without an instance.
		/// </summary>
		public static GComponent area;
		public static GButton m_model_close_btn;
		public static GButton m_video_btn;
		public Transition m_t8;
		public Transition m_t9;

		/// <summary>
		/// One is the default value (0), so the first click of either toggle takes the One branch.
		/// </summary>
		public enum _CheckEnum
		{
			One,
			Two,
		}

		public _CheckEnum m_check;

		public static GButton m_picture_btn = null;

		public _CheckEnum m_checkSound;
		public static UI_Scan_Component CreateInstance()
		{
			return (UI_Scan_Component)UIPackage.CreateObject("db","Scan_Component");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			
			m_picture_btn = (GButton)GetChild("picture_btn");
			m_max_btn = (GButton)GetChild("max_btn");
			m_min_btn = (GButton)GetChild("min_btn");
			m_shensuo = (UI_shensuo)GetChild("shensuo");
			m_up_btn = (GButton)GetChild("up_btn");
			m_back_btn = (GButton)GetChild("back_btn");
			m_collection_btn = (GButton)GetChild("n21");
			m_sound_btn = (GButton)GetChild("sound_btn");
			m_main_left_btn = (GButton)GetChild("n29");
			m_main_right_btn = (GButton)GetChild("n30");
			m_model_close_btn = (GButton)GetChild("n31");
			m_t8 = GetTransition("t8");
			m_t9 = GetTransition("t9");
			area = (GComponent)GetChild("n35");
			m_video_btn = (GButton)GetChild("n36");
			m_video_btn.visible = false;
			m_back_btn.onClick.Add (BackOnClick);
			m_up_btn.onClick.Add (ShenSuoOnClick);
			m_picture_btn.onClick.Add (PictureOnClick);
			m_max_btn.onClick.Add (MaxOnClick);
			m_min_btn.onClick.Add (MinOnClick);
			m_collection_btn.onClick.Add (CollectionOnClick);
			m_sound_btn.onClick.Add (SoundOnClick);
			m_main_left_btn.onClick.Add (LeftOnClick);
			m_main_right_btn.onClick.Add (RightOnClick);
			m_model_close_btn.onClick.Add (ModelCloseOnClick);
			m_video_btn.onClick.Add (VideoOnClick);


			// In llq mode any loaded model is replaced by objpreview[0], so objpreview needs at
			// least one entry. Every target in IdentifyList is deactivated regardless of its
			// value.
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.llq){
				area.visible = false;
				GetTexture.instance.isProjection = false;
				IxsaLin.ModelManager.instance.DeleteAllObject ();
				IxsaLin.ModelManager.instance.ResShowModel(ScanConnection.instance.objpreview[0].M_Name ,"Prefab/ProductPrefab/",null);
				// This is the same pose that ModelCloseOnClick restores for llq and product.
				Conf.instance.ArCam.transform.position = new Vector3(0,94,-655);
				Conf.instance.ArCam.transform.rotation = Quaternion.identity;
				IxsaLin.AudioManager.Instance.PlayMusic ("texiao", "Audio", false);
				area.visible = false;
				foreach (GameObject item in Conf.instance.IdentifyList.Keys) {
					item.SetActive (false);
					item.GetComponent<Vuforia.ImageTargetBehaviour> ().enabled = false;
				}
				m_isTrackable = true;				
			}

			// In product mode, entries mapped to 1 are activated with tracking on and entries
			// mapped to 2 are switched off. Any other value leaves its object unchanged.
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.product){
				GetTexture.instance.isProjection = false;
				m_main_left_btn.visible = false;
				m_main_right_btn.visible = false;
				foreach (GameObject item in Conf.instance.IdentifyList.Keys) {
					if (Conf.instance.IdentifyList [item] == 1) {
						item.SetActive (true);
						item.GetComponent<Vuforia.ImageTargetBehaviour> ().enabled = true;
					} else if(Conf.instance.IdentifyList[item] == 2){
						item.SetActive (false);
						item.GetComponent<Vuforia.ImageTargetBehaviour> ().enabled = false;
					}
				}
			}

			// graffiti mirrors product: 1 entries go off and 2 entries go on. Projection is turned
			// on and the collection and arrow buttons are hidden.
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.graffiti){
				IxsaLin.AudioManager.Instance.StopAllAudio ();
				m_collection_btn.visible = false;
				m_main_left_btn.visible = false;
				m_main_right_btn.visible = false;
				GetTexture.instance.isProjection = true;
				foreach (GameObject item in Conf.instance.IdentifyList.Keys) {
					if (Conf.instance.IdentifyList [item] == 1) {
						item.GetComponent<Vuforia.ImageTargetBehaviour> ().enabled = false;
						item.SetActive (false);
					} else if(Conf.instance.IdentifyList[item] == 2){
						item.SetActive (true);
						item.GetComponent<Vuforia.ImageTargetBehaviour> ().enabled = true;
					}
				}
			}
		}
		/// <summary>
		/// This screen is disposed before Video_Component is built and recording starts. The video
		/// screen rebuilds Scan_Component itself after its countdown.
		/// </summary>
		void VideoOnClick(EventContext context){
			Dispose ();
			Conf.instance.panel.packageName = "db";
			Conf.instance.panel.componentName = "Video_Component";
			Conf.instance.panel.CreateUI ();
			Conf.instance.com = Conf.instance.panel.ui;

			ShareRecHelper.ShareRecHelper.instance.StartREC ();

		}

		/// <summary>
		/// Both arrow handlers call this with true. Outside llq mode the model close button is
		/// shown either way, and true also hides the back button until ModelCloseOnClick shows it
		/// again.
		/// </summary>
		public static void TrackableEventHandler(bool isTrackable){
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.llq){
				area.visible = false;
			} else {
				area.visible = false;
				if (isTrackable) {
					m_model_close_btn.visible = true;
					m_back_btn.visible = false;
				} else {
					m_model_close_btn.visible = true;
				}
			}


		}

		public static bool m_isTrackable;

		/// <summary>
		/// Undoes showing a model: it deletes models, swaps the close button back for the back
		/// button, hides the joystick and, outside llq, shows the area. The camera returns to (0,
		/// 94, -655), or (0, 45, -655) in graffiti, where the render texture restarts.
		/// </summary>
		void ModelCloseOnClick(EventContext context){
			IxsaLin.ModelManager.instance.DeleteAllObject ();
			m_model_close_btn.visible = false;
			m_back_btn.visible = true;
			m_isTrackable = false;
			Conf.instance.Joystick.SetActive (false);
			if(Conf.instance.	_interfaceSwitch!= Conf.InterfaceSwitch.llq){
				area.visible = true;
			}
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.llq){
				IxsaLin.AudioManager.Instance.StopAudio ("texiao");
				Conf.instance.ArCam.transform.position = new Vector3 (0, 94, -655);
				Conf.instance.ArCam.transform.rotation = Quaternion.identity;
			}

			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.product){
				IxsaLin.AudioManager.Instance.StopAudio ("texiao");
				Conf.instance.ArCam.transform.position = new Vector3 (0, 94, -655);
				Conf.instance.ArCam.transform.rotation = Quaternion.identity;
			}

			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.graffiti){
				IxsaLin.AudioManager.Instance.StopAllAudio ();
				GetTexture.instance.StartRenderTexture ();
				Conf.instance.ArCam.transform.position = new Vector3 (0, 45, -655);
				Conf.instance.ArCam.transform.rotation = Quaternion.identity;
			}
		}

		/// <summary>
		/// Index into ScanConnection.instance.objpreview. It starts at 0, matching the model llq
		/// mode loads on construction.
		/// </summary>
		int previewIndex;
		void RightOnClick(EventContext context){
			// Clamped at the last index. With Count 3, repeated clicks stay at previewIndex = 2
			// and reload that model. objpreview must not be empty.
			if (previewIndex >= ScanConnection.instance.objpreview.Count-1) {
				previewIndex = ScanConnection.instance.objpreview.Count-1;
			} else {
				previewIndex+=1;
			}
			IxsaLin.ModelManager.instance.DeleteAllObject ();
			IxsaLin.ModelManager.instance.ResShowModel(ScanConnection.instance.objpreview[previewIndex].M_Name ,"Prefab/ProductPrefab/",null);
			IxsaLin.AudioManager.Instance.StopAudio ("texiao");
			IxsaLin.AudioManager.Instance.PlayMusic ("texiao", "Audio", false);
			TrackableEventHandler (true);
		}

		/// <summary>
		/// Mirror of RightOnClick with a lower clamp: at index 0 a click stays at 0 and reloads
		/// objpreview[0]. Stopping texiao before playing it restarts the effect on each click.
		/// </summary>
		void LeftOnClick(EventContext context){
			if (previewIndex <=0) {
				previewIndex = 0;
			} else {
				previewIndex-=1;
			}
			IxsaLin.ModelManager.instance.DeleteAllObject ();
			IxsaLin.ModelManager.instance.ResShowModel(ScanConnection.instance.objpreview[previewIndex].M_Name ,"Prefab/ProductPrefab/",null);

			IxsaLin.AudioManager.Instance.StopAudio ("texiao");
			IxsaLin.AudioManager.Instance.PlayMusic ("texiao", "Audio", false);
			TrackableEventHandler (true);
		}

		/// <summary>
		/// In llq and product modes the first click stops chanping and sets the UI volume to 0. The
		/// next click restores 0.5, replays chanping looping at BackgroundVolume and returns to
		/// One.
		/// </summary>
		void SoundOnClick(EventContext context){
			if (Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.llq || Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.product) {
				if(m_checkSound == 0){
					IxsaLin.AudioManager.Instance.StopAudio ("chanping");
					GRoot.inst.soundVolume = 0;
					m_checkSound = _CheckEnum.Two;
				}else if(m_checkSound == _CheckEnum.Two){
					GRoot.inst.soundVolume = 0.5f;
					IxsaLin.AudioManager.Instance.PlayMusic ("chanping", "Audio", Conf.instance.BackgroundVolume, true);
					m_checkSound = _CheckEnum.One;
				}
			}
			// In graffiti mode the current sound is stopped on every click. It is replayed only on
			// the Two to One step.
			if(Conf.instance.	_interfaceSwitch ==  Conf.InterfaceSwitch.graffiti){
				IxsaLin.AudioManager.Instance.StopAudio (Conf.instance.currentSound);
				if(m_checkSound == 0){
					GRoot.inst.soundVolume = 0;
					m_checkSound = _CheckEnum.Two;
				}else if(m_checkSound == _CheckEnum.Two){
					GRoot.inst.soundVolume = 0.5f;
					IxsaLin.AudioManager.Instance.PlayMusic (Conf.instance.currentSound, "Audio", Conf.instance.BackgroundVolume, true);
					m_checkSound = _CheckEnum.One;
				}

			}
		}

		/// <summary>
		/// The collection view is added full-screen over this screen, and the size relation keeps
		/// it matched to GRoot.
		/// </summary>
		void CollectionOnClick(EventContext context){
			GComponent gcom = UIPackage.CreateObject(
				"db", "Collection_Component").asCom;
			gcom.SetSize(GRoot.inst.width, GRoot.inst.height);
			gcom.AddRelation(GRoot.inst, RelationType.Size);
			Conf.instance.com.AddChild(gcom);
		}
		/// <summary>
		/// Any missing piece (no ModelName, no object, no ParticleScaler) makes the click do
		/// nothing. Otherwise the first scaler's scale drops by 20.
		/// </summary>
		void MinOnClick(EventContext context){
			if(Conf.instance.ModelName!=null){
				if(GameObject.Find(Conf.instance.ModelName) != null){
					if(GameObject.Find(Conf.instance.ModelName).GetComponentInChildren<ParticleScaler>()!=null){
						ParticleScaler scaler = GameObject.Find(Conf.instance.ModelName).GetComponentInChildren<ParticleScaler>();
						scaler.particleScale -= 20;
					}
				}
			}

		}

		/// <summary>
		/// Same lookup as MinOnClick but adds 20; for example, a scale of 100 becomes 120.
		/// </summary>
		void MaxOnClick(EventContext context){
			if(Conf.instance.ModelName!=null){
				if(GameObject.Find(Conf.instance.ModelName) != null){
					if(GameObject.Find(Conf.instance.ModelName).GetComponentInChildren<ParticleScaler>()!=null){
						ParticleScaler scaler = GameObject.Find(Conf.instance.ModelName).GetComponentInChildren<ParticleScaler>();
						scaler.particleScale += 20;
					}
				}
			}

		}

		/// <summary>
		/// Pictures_Component reads ScreenshotManager._texture2D when it is built, so it opens from
		/// a one-shot 0.2 s timer after Picture().
		/// </summary>
		void PictureOnClick(EventContext context){
			Screenshot.instance.Picture();
			Timers.inst.Add (0.2f, 1,param=>WaitAndPrint());
		}

		void WaitAndPrint()
		{
				GComponent gcom = UIPackage.CreateObject (
				"db", "Pictures_Component").asCom;
				gcom.SetSize (GRoot.inst.width, GRoot.inst.height);
				gcom.AddRelation (GRoot.inst, RelationType.Size);
				Conf.instance.com.AddChild (gcom);
		}

		/// <summary>
		/// From One it plays t8 and the panel's t0 and shows the panel. From Two it plays t9 and t1
		/// and hides it.
		/// </summary>
		private void ShenSuoOnClick(){
			if(m_check == _CheckEnum.One){
				m_t8.Play ();
				m_shensuo.m_t0.Play ();
				m_shensuo.visible = true;
				m_check = _CheckEnum.Two;
			}else if(m_check == _CheckEnum.Two){
				m_t9.Play ();
				m_shensuo.m_t1.Play ();
				m_shensuo.visible = false;
				m_check = _CheckEnum.One;
			}
		}

		/// <summary>
		/// Models are deleted and the main screen is built before Dispose, so Conf.instance.com
		/// already points at the new UI when this screen goes.
		/// </summary>
		void BackOnClick(EventContext context){
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.graffiti){
				IxsaLin.AudioManager.Instance.StopAllAudio ();
			}
			if(Conf.instance.	_interfaceSwitch == Conf.InterfaceSwitch.llq){
				area.visible = false;
			}
			IxsaLin.ModelManager.instance.DeleteAllObject ();
			m_isTrackable = false;
			Conf.instance.panel.packageName = "db";
			Conf.instance.panel.componentName = "Mian_Component";
			Conf.instance.panel.CreateUI ();
			Conf.instance.com = Conf.instance.panel.ui;
			Dispose ();
		}
	}
}
