/*
 * Plays background music and sound effects through two AudioSources that Setup adds. Clips
 * assigned in the inspector are indexed by clip name; BGM and gameBGM share one dictionary, so a
 * duplicate name throws from Dictionary.Add during setup. Effects use PlayOneShot on a non-looping
 * source, letting several overlap, while music loops on its own source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class SoundManager : Singleton<SoundManager> {

		/// <summary>
		/// Order must match the seFileNames array in GetSEFileName, which maps each value by its
		/// position.
		/// </summary>
		public enum SEType{
			SelectButton,
			StartStage,
			Climb,
			Surprise,
			Fall,
			Blind,
			Noise,
			ClearStage,
			GameOver
		}


		public AudioClip[] BGM;
		public AudioClip[] SE;
		public AudioClip[] gameBGM;

		Dictionary<string, AudioClip> BGMClips = new Dictionary<string, AudioClip>();
		Dictionary<String, AudioClip> SEClips = new Dictionary<String, AudioClip>();

		AudioSource sourceBGM;
		AudioSource sourceSE;

		protected override void Setup()
		{
			SetupBGM();
			SetupSE();
		}

		void SetupBGM(){
			sourceBGM = gameObject.AddComponent<AudioSource>();
			sourceBGM.playOnAwake = false;
			sourceBGM.loop = true;

			foreach(var clip in BGM){
				BGMClips.Add(clip.name, clip);
			}
			foreach(var clip in gameBGM){
				BGMClips.Add(clip.name, clip);
			}
		}
		
		void SetupSE(){
			sourceSE = gameObject.AddComponent<AudioSource>();
			sourceSE.playOnAwake = false;
			sourceSE.loop = false;

			foreach(var clip in SE){
				SEClips.Add(clip.name, clip);
			}
		}




		public void PlayBGM(string name){

			// Unknown names are ignored without logging.
			if(! BGMClips.ContainsKey(name)){
				return;
			}

			PlayBGM(BGMClips[name]);
		}

		public void PlayBGM(AudioClip clip){
			// Asking for the clip already playing does not restart it from the beginning.
			if(sourceBGM.clip == clip && sourceBGM.isPlaying){
				return;
			}
			sourceBGM.Stop();

			sourceBGM.clip = clip;
			sourceBGM.Play();
		}

		public AudioClip GetRandomBGM(){
			// Random.Range with integers excludes the upper bound, so the index stays within
			// gameBGM.
			var i = UnityEngine.Random.Range (0, gameBGM.Length);
			return gameBGM[i];
		}

		public void StopBGM(){
			if (sourceBGM.isPlaying == true) {
				sourceBGM.Stop();
			}
		}


		public void PlaySE(String name) {

			if(! SEClips.ContainsKey(name)){
				return;
			}

			var clip = SEClips[name];
			if(sourceSE.clip == clip){
				return;
			}

			sourceSE.PlayOneShot(clip);
		}

		public void PlaySE(SEType type) {
			PlaySE(GetSEFileName(type));
		}


		static String GetSEFileName(SEType type){
			
			String[] seFileNames = {
				"se_select_button",
				"se_select_gamestart",
				"se_game_climb",
				"se_game_surprise",
				"se_game_falling",
				"se_game_blind",
				"se_game_noise",
				"se_result_success",
				"se_result_fail"
			};
			return seFileNames[(int)type];
		}
	}
}
