using UnityEngine;

namespace HRPlayer.Start
{
    // The host app's back message: the Android host sends AndroidCallEscapeButton when its back key
    // is pressed; here the Escape key (typed as "key Escape") stands for that key.
    public class HostBackKey : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                AndroidMessageManager.Instance.AndroidCallEscapeButton();
        }
    }
}
