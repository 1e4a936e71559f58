/*
 * Each frame, keeps the attached RawImage showing the signed-in player's picture. When the social
 * platform user is authenticated it shows that user's image; otherwise, while Facebook is logged
 * in, it shows Login.avatar.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GetImage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Social.localUser.authenticated)
        {
            if (GetComponent<RawImage>().texture != Social.localUser.image)
            {
                GetComponent<RawImage>().texture = Social.localUser.image;
                // Copying the platform image into Login.avatar lets other displays, such as
                // ProfileAvatar, show it too.
                Login.avatar = Social.localUser.image;
            }
        }
        else if (Facebook.Unity.FB.IsLoggedIn)
        {
            if (GetComponent<RawImage>().texture != Login.avatar)
            {
                GetComponent<RawImage>().texture = Login.avatar;
            }
        }
    }
}
