/*
 * Shows one numbered slide at a time from scene objects "slide1" to "slideN", and hides the back
 * and play buttons at first. Next and Previous move curSlide and toggle those buttons. StartGame
 * loads "intro", MainMenu sets the "init" pref and loads "main".
 */
using UnityEngine;

public class instructionsManager : MonoBehaviour {

	public int slidesNbr;

	private GameObject[] slides;
	private GameObject btnPlay;
	private GameObject btnBack;
	private int curSlide = 1;

	void Start () {
		btnPlay = GameObject.Find("btnPlay");
		btnPlay.SetActive(false);
		btnBack = GameObject.Find("btnBack");
		btnBack.SetActive(false);

		// The array has one extra cell, so each index equals its slide number and cell 0 stays
		// empty.
		slides = new GameObject[slidesNbr + 1];
		for(int i = 1; i <= slidesNbr; i++) {
			slides[i] = GameObject.Find("slide" + i);
			if(i > 1) {
				slides[i].SetActive(false);
			}
		}

		int firstTime = PlayerPrefs.GetInt("firstTime", 0);
		if(firstTime == 0){
			PlayerPrefs.SetInt("firstTime", 1);
		}
	}

	public void MainMenu(){
		PlayerPrefs.SetInt("init", 1);
		Application.LoadLevel("main");
	}

	public void Previous(){
		if(curSlide > 1){
			slides[curSlide].SetActive(false);
			curSlide--;
			slides[curSlide].SetActive(true);
		}
		// After stepping back off the last slide, play is hidden again; with slidesNbr 5, curSlide
		// 4 gives 4+1 == 5.
		if(curSlide + 1 == slidesNbr){
			btnPlay.SetActive(false);
		}
		if(curSlide == 1){
			btnBack.SetActive(false);
		}
	}
	
	public void Next(){
		if(curSlide < slidesNbr){
			slides[curSlide].SetActive(false);
			curSlide++;
			slides[curSlide].SetActive(true);
		}
		if(curSlide == slidesNbr){
			btnPlay.SetActive(true);
		}
		if(curSlide > 1){
			btnBack.SetActive(true);
		}
	}

	public void StartGame(){
		Application.LoadLevel("intro");
	}
}
