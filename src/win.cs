/*
 * Plays the ending scene: Start records the sixth unlock and flags it as new, then a coroutine
 * runs a timed two-character dialog in a speech bubble and finally slides in the back button. The
 * coroutine toggles the fidel and krisis animators line by line, flipping and recoloring the
 * bubble for the speaker, with a fixed wait after each of the eight dialog clips.
 */
using UnityEngine;
using System.Collections;

public class win : MonoBehaviour {
    public GameObject fidel;
    public GameObject krisis;
    public GameObject bubble;
    public AudioClip[] dialog;
    public GameObject fadeScreen;
    public GameObject btnBack;
    
    /// <summary>
    /// clrKrisis is tinted, with green lowered to 0.7; clrFidel is plain white.
    /// </summary>
    Color clrKrisis = new Vector4(1f, 0.7f, 1f, 1f);
    Color clrFidel = new Vector4(1f, 1f, 1f, 1f);

    private void Awake () {
        fadeScreen.SetActive(true);
        // WaitForSeconds uses scaled time, so a time scale of 0 left by an earlier scene would
        // freeze the dialog; resetting it to 1 lets the coroutine run.
        Time.timeScale = 1f;
    }
    private void Start () {
        int[] unlocks = PlayerPrefsX.GetIntArray("unlocks", 0, 20);
        // Only the first visit writes the array and sets newUnlock, which the unlocks screen
        // clears on load; index 5 is the entry that loads this win scene.
        if(unlocks[5] == 0) {
            unlocks[5] = 1;
            PlayerPrefsX.SetIntArray("unlocks", unlocks);
            
            PlayerPrefs.SetInt("newUnlock", 1);
        }

        StartCoroutine(StartDialog());
    }
    
    /// <summary>
    /// Timeline: 3 s of music, fade, 5 s more, then eight clips with waits of 8.5, 7.5, 12, 4.5,
    /// 6.5, 10, 10.5 and 5 s, so the button appears about 72.5 s in; dialog must hold at least
    /// eight clips.
    /// </summary>
    IEnumerator StartDialog () {
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3f);
        fadeScreen.GetComponent<Animator>().SetBool("fadeOut",true);
        yield return new WaitForSeconds(5f);
        GetComponent<AudioSource>().Stop();

            
        // The bubble is shown from the first line on and hidden again when the dialog ends.
        audio.PlayOneShot(dialog[0]);
        fidel.GetComponent<Animator>().SetBool("talk", true);
        bubble.SetActive(true);
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "Qué bueno, mi Reina, que haya venido. Ni Néstor ni el Comandante \nlo han podido lograr.";
        yield return new WaitForSeconds(8.5f);

        fidel.GetComponent<Animator>().SetBool("talk", false);


        
        audio.PlayOneShot(dialog[1]);
        krisis.GetComponent<Animator>().SetBool("talk", true);
        // From here on each line sets flip and color with its text: FlipX is true on krisis lines
        // and false on fidel lines.
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = true;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrKrisis;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "Fidel, pero no pensés que vine por vos. Tengo que controlar \nmis cuentas en Caymán y Belice.";
        yield return new WaitForSeconds(7.5f);

        krisis.GetComponent<Animator>().SetBool("talk", false);



        audio.PlayOneShot(dialog[2]);
        fidel.GetComponent<Animator>().SetBool("talk", true);
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = false;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrFidel;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "Pero, mi Reina, quédese conmigo que aquí vivirá como usted quiere. \n¿Y sabe qué? ¡Aquí no tenemos Clarín!";
        yield return new WaitForSeconds(12f);

        fidel.GetComponent<Animator>().SetBool("talk", false);



        audio.PlayOneShot(dialog[3]);
        krisis.GetComponent<Animator>().SetBool("talk", true);
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = true;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrKrisis;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "Y entonces... ¿a quién le echo la culpa?";
        yield return new WaitForSeconds(4.5f);

        krisis.GetComponent<Animator>().SetBool("talk", false);



        audio.PlayOneShot(dialog[4]);
        fidel.GetComponent<Animator>().SetBool("talk", true);
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = false;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrFidel;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "¡Pues, a nadie! ¡Aquí la única voz es la nuestra!";
        yield return new WaitForSeconds(6.5f);

        fidel.GetComponent<Animator>().SetBool("talk", false);



        audio.PlayOneShot(dialog[5]);
        krisis.GetComponent<Animator>().SetBool("talk", true);
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = true;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrKrisis;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "Usted sí que sabe convencer a una reina. Con su poder y el dinero \nde los argenzuelos podemos hacer grandes cosas.";
        yield return new WaitForSeconds(10f);

        krisis.GetComponent<Animator>().SetBool("talk", false);



        audio.PlayOneShot(dialog[6]);
        fidel.GetComponent<Animator>().SetBool("talk", true);
        bubble.GetComponent<tk2dSlicedSprite>().FlipX = false;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrFidel;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "No se preocupe por el dinero, mi Reina, que yo hice durante \n50 años lo que usted hizo sólo 10.";
        yield return new WaitForSeconds(10.5f);

        // fidel's talk flag is still set from the line before, so both characters animate here;
        // gradient text is switched on for this last line.
        audio.PlayOneShot(dialog[7]);
        krisis.GetComponent<Animator>().SetBool("talk", true);
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = clrKrisis;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().useGradient = true;
        bubble.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "¡CUATRO PATAS SÍ, DOS PATAS MEJOR!";
        yield return new WaitForSeconds(5f);
        fidel.GetComponent<Animator>().SetBool("talk", false);
        krisis.GetComponent<Animator>().SetBool("talk", false);

        // Once the dialog ends the back button slides down to y -2.7 and the music starts again.
        iTweenExtensions.MoveTo(btnBack, new Vector3(btnBack.transform.position.x, -2.7f, btnBack.transform.position.z), 1f, 0f);
        GetComponent<AudioSource>().Play();
        bubble.SetActive(false);
    }
    
    public void BackMainMenu () {
        Application.LoadLevel("main");
    }
}
