/*
 * Shares a promotional story with a store link and picture on Facebook through Soomla Profile.
 */
using UnityEngine;
using Soomla.Profile;
using Soomla;
 

public class shareVideo : MonoBehaviour
{
    public void ShareFacebookVideo()
    {
        // Posts only for a player already logged in to Facebook. Otherwise the method does nothing
        // and starts no login.
        if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
        {
            // The null reward means sharing grants nothing in return.
            SoomlaProfile.UpdateStory(
            Provider.FACEBOOK,								// provider - Facebook in this case
            "¡Sin dinero para comprar kamporistas, Krisis pierde no sólo el poder sino hasta el último dólar! ¿Cambiará la ropa de diseñador por la de la salada?",        													// message
            "Krisis: Reina de Argenzuela",									// name
            "Juego para Celular",									// caption
            string.Empty,										// description
            "https://play.google.com/store/apps/details?id=com.ZaldaRix.Krisis",    // link
            "http://www.media.example/krisis/asd.png",							// picture
            string.Empty,										// media source
            (Reward)null);
        }
    }

}
