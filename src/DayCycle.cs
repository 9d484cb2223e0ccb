/*
 * Drives a looping day cycle for the scene through three phases, mourning, afternoon and night,
 * each followed by a timed blend into the next. Start reads dayTimeHour and sets the sky, clouds,
 * lights, render settings, sea, sand, sparks, horizon walls and shared night materials to that
 * phase's look, then schedules the first blend. Update waits until Time.time passes nextCycle,
 * then on each frame eases the values with Mathf.SmoothStep from the current phase to the next
 * over duration seconds. When a blend finishes it advances dayTimeHour and sets nextCycle again,
 * so hold time and blend time alternate: mourning to afternoon to night and back to mourning. The
 * moon and the night spotlight are also animated through iTween, with LigthIntensity as the
 * spotlight's update callback.
 */
using UnityEngine;

[System.Serializable] 
public class DayCycle : MonoBehaviour {
	
	/// <summary>
	/// Time.time at which the next blend may begin. Start sets it to startup time plus cycleRate,
	/// and each finished blend sets it to the finish time plus cycleRate.
	/// </summary>
	public float nextCycle;
	/// <summary>
	/// Seconds of hold between the end of one blend and the start of the next. With cycleRate 60
	/// and duration 60, the first blend runs from about 60 to 120 seconds and the next starts after
	/// 180.
	/// </summary>
	public float cycleRate=60;
	/// <summary>
	/// Length in seconds of each iTween moon rotation and of the spotlight ramp started in Start.
	/// </summary>
	public float moonTime=60;
	/// <summary>
	/// True while a blend is running. The blend's first frame uses it to record startTime once, and
	/// each finished blend clears it.
	/// </summary>
	public bool cycleFlag;
	
	/// <summary>
	/// Mourning values are the targets of the night-to-mourning blend. Afternoon has no ambient,
	/// fog, sea, sand or main cloud colors of its own, so the afternoon-to-night blend starts those
	/// from these mourning fields.
	/// </summary>
	public Color mourningCloudColor;
	public Color mourningMainCloudColor;
	public Color mourningSecondaryCloudColor;
	public Color mourningMainLightColor;
	public Vector3 mourningLightAngle;
	public Color mourningAmbientColor;
		/// <summary>
		/// When GUISettingss.fasterRender is set, Start copies this into mourningAmbientColor,
		/// which also moves the ambient endpoints of the later blends.
		/// </summary>
		public Color mourningAmbientColorFastRender;
	public Color mourningFogColor;
	public Color mourningSandColor;
	public Color mourningSeaColor;
	
	public Color afternoonCloudColor;
	public Color afternoonSecondaryCloudColor;
	public Color afternoonMainLightColor;
	public Vector3 afternoonLightAngle;
	
	public Color nightCloudColor;
	public Color nightMainCloudColor;
	public Color nightSecondaryCloudColor;
	public Color nightMainLightColor;
	public Vector3 nightLightAngle;
	public Color nightAmbientColor;
	public Color nightFogColor;
	public Color nightSandColor;
	public Color nightSeaColor;
	/// <summary>
	/// Color given to every material in nightMaterials at night; rustyDayColor is their daytime
	/// color.
	/// </summary>
	public Color nightMaterialsColor;
	public Color rustyDayColor;
	
	/// <summary>
	/// Only its alpha is used, as the spark opacity in daytime.
	/// </summary>
	public Color sparksColor;
	
	/// <summary>
	/// The Material objects themselves are recolored, so every renderer that uses one of them shows
	/// the change.
	/// </summary>
	public Material[] nightMaterials;
	
	/// <summary>
	/// The sky renderer needs at least three materials: index 0 fades as the day sky, index 1 as
	/// the night sky, and index 2 changes shader between blends.
	/// </summary>
	public GameObject sky;
	public GameObject sea;
	/// <summary>
	/// The loops walk the direct children of sparks and horizonWalls. Each horizon wall child needs
	/// a MaterialAlpha component and two materials, day at index 0 and night at index 1.
	/// </summary>
	public Transform sparks;
	public Transform horizonWalls;
	public Transform moon;
	public Transform seaSand;
	
	public CloudsToy clouds;
	
	public Light mainLight;
	public Light secondaryLight;
	public Light nightSporlight;
	
	/// <summary>
	/// Length in seconds of each blend. Update divides elapsed time by it, so it must be above zero
	/// for the progress to reach 1 and end the blend.
	/// </summary>
	public float duration=60.0f;
	private float startTime;
	
	/// <summary>
	/// Current phase: Start uses it to pick the initial look, and Update uses it to pick which
	/// blend to run.
	/// </summary>
	public dayTime dayTimeHour;
	
	// Use this for initialization
	public virtual void  Start (){
		
		// Replaces whatever was assigned to clouds with the CloudsToy on the object tagged Cloud.
		// A scene without such an object fails here with a null reference.
		clouds = (CloudsToy) GameObject.FindGameObjectWithTag("Cloud").GetComponent("CloudsToy");
		
		// Faster render mode drops shadows, anti-aliasing and the secondary light object before
		// any phase setup.
		if(GUISettingss.fasterRender){
			mainLight.shadows = LightShadows.None;
			QualitySettings.antiAliasing=0;
			secondaryLight.active=false;
		}
		
		//Reset rendering order after day and night sky material fading
		sky.renderer.materials[0].renderQueue=2000;
		sky.renderer.materials[1].renderQueue=2000;
		// Queue 2000 is Unity's Geometry queue, so giving material 2 the value 1999 draws it
		// before the two fading sky layers.
		sky.renderer.materials[2].renderQueue=1999;
			
		 //Init values :P
		 
		 //Mourning->Afternoon(Later to Night and back to Mourning)
		if(dayTimeHour==dayTime.mourning){
			
			//Cloud Sky color (Day)
			Color _fadeSky= sky.renderer.materials[0].color;
			// Color is a value type, so the alpha is changed on a copy that is then written back.
			// Assigning to materials[0].color.a directly would not compile.
			float _fadeAlpha=1;
			_fadeSky.a =_fadeAlpha;
			sky.renderer.materials[0].color = _fadeSky;
			
			//Cloud Sky color (Night)
			Color _fadeSky2= sky.renderer.materials[1].color;
			// Mourning starts with the day sky layer fully shown and the night layer hidden.
			float _fadeAlpha2=0;
			_fadeSky2.a =_fadeAlpha2;
			sky.renderer.materials[1].color =_fadeSky2 ;
			
			//To Day
			clouds.CloudColor=mourningCloudColor;
			clouds.SecondColor=mourningSecondaryCloudColor;
			
			mainLight.color=mourningMainLightColor;
			mainLight.transform.eulerAngles=mourningLightAngle;
			
			secondaryLight.intensity=0.4f;
			
			//Ambiet Light
			if(GUISettingss.fasterRender) mourningAmbientColor=mourningAmbientColorFastRender;
			RenderSettings.ambientLight=mourningAmbientColor;
			
			//Fog light
			RenderSettings.fogColor= mourningFogColor;
			
			//Sea and Sand
			sea.renderer.material.color= mourningSeaColor;
			
			// The spotlight is off in daytime; the afternoon-to-night blend and the night setup
			// raise it.
			nightSporlight.intensity =0.0f;
			
			// The secondary light ends at 0.3, the value the afternoon-to-night blend starts from
			// and the night-to-mourning blend ends at.
			secondaryLight.intensity=0.3f;
			seaSand.renderer.material.color=mourningSandColor;
			
			//Sparks	
			foreach(Transform spark in sparks){
				// Only the alpha changes; each spark keeps its own RGB.
				float _fadeSpark= sparksColor.a;
				spark.renderer.material.color = new Color(spark.renderer.material.color.r,spark.renderer.material.color.g,spark.renderer.material.color.b,_fadeSpark);
			}
			
			//Horizon wall walls (all walls)
			foreach (Transform horizonWall in horizonWalls) {
				MaterialAlpha _getAlphaChannel=(MaterialAlpha)horizonWall.GetComponent(typeof(MaterialAlpha));
				
				//First material
				float _fadeDayWall=(_getAlphaChannel.alpha/255);
				horizonWall.renderer.materials[0].color = new Color(horizonWall.renderer.materials[0].color.r,horizonWall.renderer.materials[0].color.g,horizonWall.renderer.materials[0].color.b,_fadeDayWall);
				
				//Material
				float _fadeNightWall=0;
				horizonWall.renderer.materials[1].color = new Color(horizonWall.renderer.materials[1].color.r,horizonWall.renderer.materials[1].color.g,horizonWall.renderer.materials[1].color.b,_fadeNightWall);
			}
			
			//Day Materials
			foreach(Material mat in nightMaterials){
				// Daytime color for the shared materials; the afternoon-to-night blend starts them
				// from rustyDayColor.
				mat.color=rustyDayColor;
			}
		}else if(dayTimeHour==dayTime.afternoon){ //Afternoon to Night
			
			//Night sky color
			float _fadeSkyNight=1;
			Color _fadeNightSky= sky.renderer.materials[1].color;
			_fadeNightSky.a =_fadeSkyNight;
			sky.renderer.materials[1].color = _fadeNightSky;
			
			//To Afternoon
			clouds.CloudColor=afternoonCloudColor;
			clouds.SecondColor=afternoonSecondaryCloudColor;
			
			mainLight.color=afternoonMainLightColor;
			mainLight.transform.eulerAngles=afternoonLightAngle;
					
		}else if(dayTimeHour==dayTime.night){
			
			//Day sky color
			float _fadeSky=0;
			Color _fadeDaySky= sky.renderer.materials[0].color;
			_fadeDaySky.a =_fadeSky;
			sky.renderer.materials[0].color = _fadeDaySky;
			
			//Night sky color
			float _fadedNightSky=0;
			Color _fadeNightSky= sky.renderer.materials[1].color;
			_fadeNightSky.a =_fadedNightSky;
			sky.renderer.materials[1].color = _fadeNightSky;
			
			clouds.CloudColor=nightCloudColor;
			clouds.MainColor=nightMainCloudColor;
			clouds.SecondColor=nightSecondaryCloudColor;
			
			//Cloud mainLight
			mainLight.color=nightMainLightColor;
			mainLight.transform.localEulerAngles=nightLightAngle;
			
			//Day SecondLight
			secondaryLight.intensity=0.0f;
			
			//Ambiet Light
			RenderSettings.ambientLight=nightAmbientColor;
			
			//Fog light
			RenderSettings.fogColor= nightFogColor;
			
			//Sea Ren
			sea.renderer.material.color=nightSeaColor;
			
			//Sparks	
			foreach(Transform spark in sparks){
				
				float _fadeSpark=0;
				spark.renderer.material.color = new Color(spark.renderer.material.color.r,spark.renderer.material.color.g,spark.renderer.material.color.b,_fadeSpark);
			}
			
			//Horizon wall walls (all walls)
			foreach (Transform horizonWall in horizonWalls) {
				MaterialAlpha _getAlphaChannel=(MaterialAlpha)horizonWall.GetComponent(typeof(MaterialAlpha));
				
				//First material
				float _fadeDayWall=0;
				horizonWall.renderer.materials[0].color = new Color(horizonWall.renderer.materials[0].color.r,horizonWall.renderer.materials[0].color.g,horizonWall.renderer.materials[0].color.b,_fadeDayWall);
				
				//Material
				float _fadeNightWall=(_getAlphaChannel.alpha/255);
				horizonWall.renderer.materials[1].color = new Color(horizonWall.renderer.materials[1].color.r,horizonWall.renderer.materials[1].color.g,horizonWall.renderer.materials[1].color.b,_fadeNightWall);
			}
			
			seaSand.renderer.material.color=nightSandColor;
			
			//Night Materials
			foreach(Material mat in nightMaterials){
				mat.color=nightMaterialsColor;
			}
			
			//Rotate Moon
			iTween.RotateTo(moon.gameObject,iTween.Hash("x",-3,"islocal",true,"time",moonTime,"easetype","linear"));
			
			//Animate SpotLight
			iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",1.5f,"time",moonTime,"onupdate","LigthIntensity"));		
						
		}
		// The first blend waits cycleRate seconds from startup, whichever phase Start set up.
		nextCycle= cycleRate+Time.time;
		
	}
	
	/// <summary>
	/// Receives the value of the iTween ValueTo started in Start, which iTween calls by this method
	/// name on each update with a value rising from 0 to 1.5 over moonTime. Renaming it stops the
	/// spotlight ramp.
	/// </summary>
	public virtual void LigthIntensity(float ligthTo){
		nightSporlight.intensity=ligthTo;		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Between blends nothing changes. Once Time.time passes nextCycle, this block runs on
		// every frame until the blend ends.
		if(Time.time>nextCycle){
			
			if(!cycleFlag){
				cycleFlag=true;
				// startTime is fixed on the blend's first frame, so _time counts from there.
				startTime = Time.time;
			}
			
			// Blend progress is 0 at the start, 1 after duration seconds and above 1 after that.
			// SmoothStep clamps it to 0..1 and eases it as 3t^2-2t^3. With duration 60 and 15 s
			// elapsed, t=0.25 eases to 0.15625, so SmoothStep(1,0,t) gives 0.84375.
			float _time =(Time.time-startTime)/duration;
			
			if(dayTimeHour==dayTime.mourning){ //Day:Mourning To Afternoon
				
				//Sky day
				float _fadeSky=Mathf.SmoothStep(1,0,_time);
				Color _fadeDaySky= sky.renderer.materials[0].color;
				_fadeDaySky.a =_fadeSky;
				sky.renderer.materials[0].color = _fadeDaySky;
				
				//Sky night
				float _fadeSky2=Mathf.SmoothStep(0,1,_time);
				Color _fadeNightSky= sky.renderer.materials[1].color;
				_fadeNightSky.a =_fadeSky2;
				sky.renderer.materials[1].color = _fadeNightSky;
				
				// Material 2 switches to Transparent/Diffuse here and to Self-Illumin/Diffuse in
				// the afternoon blend. The night-to-mourning blend leaves it unchanged.
				sky.renderer.materials[2].shader = Shader.Find("Transparent/Diffuse");
				
				//To Afternoon
				clouds.CloudColor=new Color(Mathf.SmoothStep(mourningCloudColor.r,afternoonCloudColor.r,_time), Mathf.SmoothStep(mourningCloudColor.g,afternoonCloudColor.g,_time), Mathf.SmoothStep(mourningCloudColor.b,afternoonCloudColor.b,_time), Mathf.SmoothStep(mourningCloudColor.a,afternoonCloudColor.a,_time));
				clouds.SecondColor=new Color(Mathf.SmoothStep(mourningSecondaryCloudColor.r,afternoonSecondaryCloudColor.r,_time), Mathf.SmoothStep(mourningSecondaryCloudColor.g,afternoonSecondaryCloudColor.g,_time), Mathf.SmoothStep(mourningSecondaryCloudColor.b,afternoonSecondaryCloudColor.b,_time), Mathf.SmoothStep(mourningSecondaryCloudColor.a,afternoonSecondaryCloudColor.a,_time));
			
				// Each channel is eased separately with the same t, so the color moves along a
				// straight RGBA line at the eased rate.
				mainLight.color=new Color(Mathf.SmoothStep(mourningMainLightColor.r,afternoonMainLightColor.r,_time), Mathf.SmoothStep(mourningMainLightColor.g,afternoonMainLightColor.g,_time), Mathf.SmoothStep(mourningMainLightColor.b,afternoonMainLightColor.b,_time), Mathf.SmoothStep(mourningMainLightColor.a,afternoonMainLightColor.a,_time));
				// Euler angles are eased one component at a time as plain numbers, so going from
				// 350 to 10 degrees sweeps back through 180 rather than crossing 0.
				mainLight.transform.localEulerAngles=new Vector3(Mathf.SmoothStep(mourningLightAngle.x,afternoonLightAngle.x,_time), Mathf.SmoothStep(mourningLightAngle.y,afternoonLightAngle.y,_time), Mathf.SmoothStep(mourningLightAngle.z,afternoonLightAngle.z,_time));
			
				// The cloud offset goes from 0.8 to 0.6 here and back from 0.6 to 0.8 in the
				// night-to-mourning blend. The afternoon-to-night blend leaves it at 0.6.
				clouds.offset=Mathf.SmoothStep(0.8f,0.6f,_time);
				
				//Ending transition animation
				if(_time>=1){
					// On finishing, the phase advances and cycleFlag is cleared so the next blend
					// records a fresh startTime. The scene then holds for cycleRate seconds.
					dayTimeHour=dayTime.afternoon;
					cycleFlag=false;
					nextCycle= Time.time+cycleRate;
				}
			}else if(dayTimeHour==dayTime.afternoon){ //Day:Afternoon to Night
				
				//Sky day
				float _fadeSky=Mathf.SmoothStep(1,0,_time);
				Color _fadeDaySky= sky.renderer.materials[0].color;
				_fadeDaySky.a =_fadeSky;
				sky.renderer.materials[0].color = _fadeDaySky;
				
				//Starry sky
				float _fadeSkyNight=Mathf.SmoothStep(1,0,_time);
				// The night sky layer, fully shown after the first blend, now also fades from 1 to
				// 0, leaving both sky layers hidden at night.
				Color _fadeNightSky= sky.renderer.materials[1].color;
				_fadeNightSky.a =_fadeSkyNight;
				sky.renderer.materials[1].color = _fadeNightSky;
				
				sky.renderer.materials[2].shader = Shader.Find("Self-Illumin/Diffuse");
				
				//To Night
				clouds.CloudColor=new Color(Mathf.SmoothStep(afternoonCloudColor.r,nightCloudColor.r,_time), Mathf.SmoothStep(afternoonCloudColor.g,nightCloudColor.g,_time), Mathf.SmoothStep(afternoonCloudColor.b,nightCloudColor.b,_time), Mathf.SmoothStep(afternoonCloudColor.a,nightCloudColor.a,_time));
				// Afternoon has no main cloud color, so MainColor eases from
				// mourningMainCloudColor.
				clouds.MainColor=new Color(Mathf.SmoothStep(mourningMainCloudColor.r,nightMainCloudColor.r,_time), Mathf.SmoothStep(mourningMainCloudColor.g,nightMainCloudColor.g,_time), Mathf.SmoothStep(mourningMainCloudColor.b,nightMainCloudColor.b,_time), Mathf.SmoothStep(mourningMainCloudColor.a,nightMainCloudColor.a,_time));
				clouds.SecondColor=new Color(Mathf.SmoothStep(afternoonSecondaryCloudColor.r,nightSecondaryCloudColor.r,_time), Mathf.SmoothStep(afternoonSecondaryCloudColor.g,nightSecondaryCloudColor.g,_time), Mathf.SmoothStep(afternoonSecondaryCloudColor.b,nightSecondaryCloudColor.b,_time), Mathf.SmoothStep(afternoonSecondaryCloudColor.a,nightSecondaryCloudColor.a,_time));
				
				//Cloud mainLight
				mainLight.color=new Color(Mathf.SmoothStep(afternoonMainLightColor.r,nightMainLightColor.r,_time), Mathf.SmoothStep(afternoonMainLightColor.g,nightMainLightColor.g,_time), Mathf.SmoothStep(afternoonMainLightColor.b,nightMainLightColor.b,_time), Mathf.SmoothStep(afternoonMainLightColor.a,nightMainLightColor.a,_time));
				mainLight.transform.localEulerAngles=new Vector3(Mathf.SmoothStep(afternoonLightAngle.x,nightLightAngle.x,_time), Mathf.SmoothStep(afternoonLightAngle.y,nightLightAngle.y,_time), Mathf.SmoothStep(afternoonLightAngle.z,nightLightAngle.z,_time));
			
				//Day SecondLight
				secondaryLight.intensity=Mathf.SmoothStep(0.3f,0.0f,_time);
				
				//Ambiet Light
				RenderSettings.ambientLight=new Color(Mathf.SmoothStep(mourningAmbientColor.r,nightAmbientColor.r,_time), Mathf.SmoothStep(mourningAmbientColor.g,nightAmbientColor.g,_time), Mathf.SmoothStep(mourningAmbientColor.b,nightAmbientColor.b,_time), Mathf.SmoothStep(mourningAmbientColor.a,nightAmbientColor.a,_time));
			
				//Fog light
				RenderSettings.fogColor= new Color(Mathf.SmoothStep(mourningFogColor.r,nightFogColor.r,_time), Mathf.SmoothStep(mourningFogColor.g,nightFogColor.g,_time), Mathf.SmoothStep(mourningFogColor.b,nightFogColor.b,_time), Mathf.SmoothStep(mourningFogColor.a,nightFogColor.a,_time));
				
				//Sea and Sand
				sea.renderer.material.color= new Color(Mathf.SmoothStep(mourningSeaColor.r,nightSeaColor.r,_time), Mathf.SmoothStep(mourningSeaColor.g,nightSeaColor.g,_time), Mathf.SmoothStep(mourningSeaColor.b,nightSeaColor.b,_time), Mathf.SmoothStep(mourningSeaColor.a,nightSeaColor.a,_time));
				
				//Sparks	
				foreach(Transform spark in sparks){
					
					// Spark opacity falls from sparksColor.a to 0 while each spark keeps its RGB.
					float _fadeSpark=Mathf.SmoothStep(sparksColor.a,0,_time);
					spark.renderer.material.color = new Color(spark.renderer.material.color.r,spark.renderer.material.color.g,spark.renderer.material.color.b,_fadeSpark);
				}
				
				//Horizon wall walls (all walls)
				foreach (Transform horizonWall in horizonWalls) {
					// The day wall material fades from its MaterialAlpha opacity to 0 while the
					// night material rises from 0 to it. The night-to-mourning blend runs this
					// crossfade in reverse.
					MaterialAlpha _getAlphaChannel=(MaterialAlpha)horizonWall.GetComponent(typeof(MaterialAlpha));
					
					//First material
					float _fadeDayWall=Mathf.SmoothStep(_getAlphaChannel.alpha/255,0,_time);
					horizonWall.renderer.materials[0].color = new Color(horizonWall.renderer.materials[0].color.r,horizonWall.renderer.materials[0].color.g,horizonWall.renderer.materials[0].color.b,_fadeDayWall);
					
					//Material
					float _fadeNightWall=Mathf.SmoothStep(0,_getAlphaChannel.alpha/255,_time);
					horizonWall.renderer.materials[1].color = new Color(horizonWall.renderer.materials[1].color.r,horizonWall.renderer.materials[1].color.g,horizonWall.renderer.materials[1].color.b,_fadeNightWall);
				}
				
				//SpotLight
				nightSporlight.intensity=Mathf.SmoothStep(0.0f,0.6f,_time);
				
				//Sand
				seaSand.renderer.material.color=new Color(Mathf.SmoothStep(mourningSandColor.r,nightSandColor.r,_time), Mathf.SmoothStep(mourningSandColor.g,nightSandColor.g,_time), Mathf.SmoothStep(mourningSandColor.b,nightSandColor.b,_time), Mathf.SmoothStep(mourningSandColor.a,nightSandColor.a,_time));
				
				//Night Materials
				foreach(Material mat in nightMaterials){
					// Eases every shared material from rustyDayColor to nightMaterialsColor.
					mat.color=new Color(Mathf.SmoothStep(rustyDayColor.r,nightMaterialsColor.r,_time), Mathf.SmoothStep(rustyDayColor.g,nightMaterialsColor.g,_time), Mathf.SmoothStep(rustyDayColor.b,nightMaterialsColor.b,_time), Mathf.SmoothStep(rustyDayColor.a,nightMaterialsColor.a,_time));
				}
				
				//Ending transition animation
				if(_time>=1){
					dayTimeHour=dayTime.night;
					cycleFlag=false;
					nextCycle= Time.time+cycleRate;
					
					//Correct mooon rotation
					Vector3 _moonAngles=moon.localEulerAngles;
					// The moon's local x is set to 5 before the iTween rotation to -3 over
					// moonTime, so each night the moon starts from the same angle.
					_moonAngles.x=5;
					moon.localEulerAngles=_moonAngles;
					iTween.RotateTo(moon.gameObject,iTween.Hash("x",-3,"islocal",true,"time",moonTime,"easetype","linear"));
				}
			}else if(dayTimeHour==dayTime.night){ //Day:Night to Mourning
				
				//Rotate Moon
				iTween.RotateTo(moon.gameObject,iTween.Hash("x",-90,"islocal",true,"time",moonTime,"easetype","linear"));
				
				//Sky day
				float _fadeSky=Mathf.SmoothStep(0,1,_time);
				// The RotateTo toward x -90 above is issued on every frame of this blend. Only the
				// day sky layer fades back in; the night layer stays at alpha 0 from the
				// afternoon-to-night blend.
				Color _fadeDaySky= sky.renderer.materials[0].color;
				_fadeDaySky.a =_fadeSky;
				sky.renderer.materials[0].color = _fadeDaySky;
				
				//To Mourning
				clouds.CloudColor=new Color(Mathf.SmoothStep(nightCloudColor.r,mourningCloudColor.r,_time), Mathf.SmoothStep(nightCloudColor.g,mourningCloudColor.g,_time), Mathf.SmoothStep(nightCloudColor.b,mourningCloudColor.b,_time), Mathf.SmoothStep(nightCloudColor.a,mourningCloudColor.a,_time));
				// The main cloud color returns to mourningMainCloudColor, the value the
				// afternoon-to-night blend starts from.
				clouds.MainColor=new Color(Mathf.SmoothStep(nightMainCloudColor.r,mourningMainCloudColor.r,_time), Mathf.SmoothStep(nightMainCloudColor.g,mourningMainCloudColor.g,_time), Mathf.SmoothStep(nightMainCloudColor.b,mourningMainCloudColor.b,_time), Mathf.SmoothStep(nightMainCloudColor.a,mourningMainCloudColor.a,_time));
				clouds.SecondColor=new Color(Mathf.SmoothStep(nightSecondaryCloudColor.r,mourningSecondaryCloudColor.r,_time), Mathf.SmoothStep(nightSecondaryCloudColor.g,mourningSecondaryCloudColor.g,_time), Mathf.SmoothStep(nightSecondaryCloudColor.b,mourningSecondaryCloudColor.b,_time), Mathf.SmoothStep(nightSecondaryCloudColor.a,mourningSecondaryCloudColor.a,_time));
				clouds.offset=Mathf.SmoothStep(0.6f,0.8f,_time);
				
				//Cloud mainLight
				mainLight.color=new Color(Mathf.SmoothStep(nightMainLightColor.r,mourningMainLightColor.r,_time), Mathf.SmoothStep(nightMainLightColor.g,mourningMainLightColor.g,_time), Mathf.SmoothStep(nightMainLightColor.b,mourningMainLightColor.b,_time), Mathf.SmoothStep(nightMainLightColor.a,mourningMainLightColor.a,_time));
				mainLight.transform.localEulerAngles=new Vector3(Mathf.SmoothStep(nightLightAngle.x,mourningLightAngle.x,_time), Mathf.SmoothStep(nightLightAngle.y,mourningLightAngle.y,_time), Mathf.SmoothStep(nightLightAngle.z,mourningLightAngle.z,_time));
			
				//Day SecondLight
				secondaryLight.intensity=Mathf.SmoothStep(0f,0.3f,_time);
				
				//Ambiet Light
				RenderSettings.ambientLight=new Color(Mathf.SmoothStep(nightAmbientColor.r,mourningAmbientColor.r,_time), Mathf.SmoothStep(nightAmbientColor.g,mourningAmbientColor.g,_time), Mathf.SmoothStep(nightAmbientColor.b,mourningAmbientColor.b,_time), Mathf.SmoothStep(nightAmbientColor.a,mourningAmbientColor.a,_time));
			
				//Fog light
				RenderSettings.fogColor= new Color(Mathf.SmoothStep(nightFogColor.r,mourningFogColor.r,_time), Mathf.SmoothStep(nightFogColor.g,mourningFogColor.g,_time), Mathf.SmoothStep(nightFogColor.b,mourningFogColor.b,_time), Mathf.SmoothStep(nightFogColor.a,mourningFogColor.a,_time));
			
				//Sea and Sand
				sea.renderer.material.color= new Color(Mathf.SmoothStep(nightSeaColor.r,mourningSeaColor.r,_time), Mathf.SmoothStep(nightSeaColor.g,mourningSeaColor.g,_time), Mathf.SmoothStep(nightSeaColor.b,mourningSeaColor.b,_time), Mathf.SmoothStep(nightSeaColor.a,mourningSeaColor.a,_time));
				
				//Sparks	
				foreach(Transform spark in sparks){
					
					// Sparks fade back in, up to sparksColor.a.
					float _fadeSpark=Mathf.SmoothStep(0,sparksColor.a,_time);
					spark.renderer.material.color = new Color(spark.renderer.material.color.r,spark.renderer.material.color.g,spark.renderer.material.color.b,_fadeSpark);
				}
				
				//Horizon wall walls (all walls)
				foreach (Transform horizonWall in horizonWalls) {
					MaterialAlpha _getAlphaChannel=(MaterialAlpha)horizonWall.GetComponent(typeof(MaterialAlpha));
					
					//First material
					float _fadeDayWall=Mathf.SmoothStep(0,_getAlphaChannel.alpha/255,_time);
					// The day wall material returns to its MaterialAlpha opacity.
					horizonWall.renderer.materials[0].color = new Color(horizonWall.renderer.materials[0].color.r,horizonWall.renderer.materials[0].color.g,horizonWall.renderer.materials[0].color.b,_fadeDayWall);
				
					//Material
					float _fadeNightWall=Mathf.SmoothStep(_getAlphaChannel.alpha/255,0,_time);
					horizonWall.renderer.materials[1].color = new Color(horizonWall.renderer.materials[1].color.r,horizonWall.renderer.materials[1].color.g,horizonWall.renderer.materials[1].color.b,_fadeNightWall);
				}
				
				//SpotLight
				nightSporlight.intensity=Mathf.SmoothStep(0.6f,0f,_time);
				
				//Sand
				seaSand.renderer.material.color=new Color(Mathf.SmoothStep(nightSandColor.r,mourningSandColor.r,_time), Mathf.SmoothStep(nightSandColor.g,mourningSandColor.g,_time), Mathf.SmoothStep(nightSandColor.b,mourningSandColor.b,_time), Mathf.SmoothStep(nightSandColor.a,mourningSandColor.a,_time));
			
				//Night Materials
				foreach(Material mat in nightMaterials){
					// The shared materials go back to rustyDayColor.
					mat.color=new Color(Mathf.SmoothStep(nightMaterialsColor.r,rustyDayColor.r,_time), Mathf.SmoothStep(nightMaterialsColor.g,rustyDayColor.g,_time), Mathf.SmoothStep(nightMaterialsColor.b,rustyDayColor.b,_time), Mathf.SmoothStep(nightMaterialsColor.a,rustyDayColor.a,_time));
				}
				//Ending transition animation
				if(_time>=1){
					// This completes the loop back to mourning, so the next blend again goes to
					// afternoon.
					dayTimeHour=dayTime.mourning;
					cycleFlag=false;
					nextCycle= Time.time+cycleRate;
				}
			}
		}
	}
}
