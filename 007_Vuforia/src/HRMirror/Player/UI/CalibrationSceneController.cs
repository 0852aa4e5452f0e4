/*
 * Shows the logo only when CalibrationSceneManager reports no earlier calibration; this is checked
 * once, in Awake.
 */
using UnityEngine;

namespace HRMirror.Player.UI
{
    public class CalibrationSceneController : MonoBehaviour
    {
        public GameObject logo;

        private void Awake()
        {
            logo.SetActive(!CalibrationSceneManager.hasCalibration);
        }
    }
}
