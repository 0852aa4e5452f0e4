using System.Collections.Generic;
using UnityEngine;

namespace ARGun
{
    public class NewRadar : MonoBehaviour
    {
        private float _radarRadius = 15f;

        private int _radarSize = 150;

        private int _targetSize = 5;

        private Transform _player;

        public Texture targetBllp;

        private AirPlaneGameManager _gameManager;

        public Texture[] PlayerView;

        public AnimationCurve MoveCurve;

        private float _sceneRotation;

        private float _lerp;

        private float _heading;

        private void Awake()
        {
            this._player = HRKit.Player.PlayerData.mediaPlayerData.centerObject.transform;
        }

        private void OnGUI()
        {
            if (!ARGame.SysDefine.IsPlayingGame)
            {
                return;
            }

            this.DrawRadarBackground();
            Vector3 playerPosition = _player.position;
            using (List<GameObject>.Enumerator enumerator = ModelManager.Instance._currentShowAirPlaneModels.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GameObject current = enumerator.Current;
                    bool flag = current != null;
                    if (flag)
                    {
                        Vector3 position = current.transform.position;
                        float num = Vector3.Distance(position, playerPosition);
                        bool flag2 = num <= this._radarRadius;
                        if (flag2)
                        {
                            this.DrawBlip(playerPosition, position);
                        }
                    }
                }
            }
        }

        private void DrawBlipByHeading(Vector3 p, Vector3 x, float y)
        {
            float num = x.x - p.x;
            float num2 = x.z - p.z;
            float num3 = Mathf.Atan2(num, num2) * 57.295776f;
            float eulerAngles = this._player.eulerAngles.y;
            float num6 = num3 - eulerAngles;
            float num5 = y * Mathf.Sin(num6 * 0.017453292f) / this._radarRadius;
            float num4 = -y * Mathf.Cos(num6 * 0.017453292f) / this._radarRadius;
            num5 *= (float)(this._radarSize / 2);
            num4 *= (float)(this._radarSize / 2);
            num5 += (float)(this._radarSize / 2);
            num4 += (float)(this._radarSize / 2);
            GUI.DrawTexture(new Rect(num5 + (float)Screen.width - (float)this._radarSize, num4, (float)this._targetSize, (float)this._targetSize), this.targetBllp);
        }

        private void DrawBlip(Vector3 p, Vector3 x)
        {
            float num = x.x - p.x;
            float num2 = x.z - p.z;
            float num3 = (float)(this._radarSize / 2);
            float num5 = (float)Screen.width - num3 + -num * num3 / this._radarRadius;
            float num4 = num3 - -num2 * num3 / this._radarRadius;
            GUI.DrawTexture(new Rect(num5, num4, (float)this._targetSize, (float)this._targetSize), this.targetBllp);
        }

        private void DrawRadarBackground()
        {
            bool flag = this._lerp > 0.5f;
            if (flag)
            {
                this._lerp -= Time.deltaTime;
            }
            else
            {
                this._lerp = 0.25f;
            }
            this._sceneRotation += Time.deltaTime * 40f * this.MoveCurve.Evaluate(this._lerp);
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[0]);
            GUIUtility.RotateAroundPivot(this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[1]);
            GUIUtility.RotateAroundPivot(-this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUIUtility.RotateAroundPivot(-this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[2]);
            GUIUtility.RotateAroundPivot(this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUIUtility.RotateAroundPivot(this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[3]);
            GUIUtility.RotateAroundPivot(-this._sceneRotation, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            float previousHeading = this._heading;
            this._heading = 180f + this._player.eulerAngles.y;
            GUIUtility.RotateAroundPivot(this._heading, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[4]);
            GUIUtility.RotateAroundPivot(-this._heading, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            bool flag2 = Mathf.Abs(this._heading - previousHeading) > 2f;
            if (flag2)
            {
                this._lerp = 1f;
            }
        }
    }
}
