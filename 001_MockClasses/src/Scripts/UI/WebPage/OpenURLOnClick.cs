/*
 * When clicked, hands the serialized URL to the platform's external URL opener.
 */
using UnityEngine;

namespace Scripts.UI.WebPage
{
    public class OpenURLOnClick : MonoBehaviour
    {
        [SerializeField]
        private string _url;
		
        void OnClick()
        {
            Application.OpenURL(_url);
        }
    }
}
