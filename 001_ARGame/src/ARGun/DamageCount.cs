/*
 * Static hooks that change shared SysDefine state: one counts down planes and ends the game, the
 * other lowers player HP and refreshes the HP display.
 */
using UnityEngine;
using HRKit;
using ARGame;
namespace ARGun
{
    public class DamageCount : MonoBehaviour
    {
        /// <summary>
        /// Every call removes one plane. GameOver runs as soon as HP is 0 or the count reaches 0.
        /// </summary>
        public static void TriggerDamageCount(RotateAround airPlane)
        {
            SysDefine.Air_CurrentAirPlane_Count--;

            if (SysDefine.Air_CurrentPlayer_Hp <= 0 ||
                SysDefine.Air_CurrentAirPlane_Count <= 0)
            {
                GameManager.M_Instance.GameOver();
            }
        }

        public static void AirPlaneDamage(AirPlaneLevel thisAirPlaneLevel)
        {
            // Any other AirPlaneLevel value leaves HP unchanged.
            switch (thisAirPlaneLevel)
            {
                case AirPlaneLevel.Damage1:
                    SysDefine.Air_CurrentPlayer_Hp -= SysDefine.AirPlane_Damage1;
                    break;
                case AirPlaneLevel.Damage2:
                    SysDefine.Air_CurrentPlayer_Hp -= SysDefine.AirPlane_Damage2;
                    break;
                case AirPlaneLevel.Damage3:
                    SysDefine.Air_CurrentPlayer_Hp -= SysDefine.AirPlane_Damage3;
                    break;
            }

            // Example: at 20 HP a Damage3 hit gives -30, which is stored as 0, so the UI never
            // shows negative HP.
            bool currentPlayerIsDie = SysDefine.Air_CurrentPlayer_Hp < 0;
            if (currentPlayerIsDie)
            {
                SysDefine.Air_CurrentPlayer_Hp = 0;
            }
            UIManager.GetInstance().SetPlayerHpInUI();
        }
    }
}
