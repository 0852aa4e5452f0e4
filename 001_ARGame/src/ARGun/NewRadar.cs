/*
 * Draws a square radar in the top-right corner of the screen using immediate-mode GUI: layered
 * textures that spin, then one small texture for each airplane model within range of the player.
 * While the game is playing, OnGUI draws the background first, which also advances the spin state
 * kept in _sceneRotation, _lerp and _heading across calls. It then places a blip for each model
 * from its world position relative to the player. Every rotation applied to the GUI matrix is
 * undone before the next layer or any blip is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ARGun
{
    public class NewRadar : MonoBehaviour
    {
        /// <summary>
        /// World distance that maps to the radar's edge, and also the cutoff for which models get a
        /// blip.
        /// </summary>
        private float _radarRadius = 15f;

        /// <summary>
        /// Radar side in pixels; integer division makes half of it 75, which is both the centre
        /// offset and the pixel length of _radarRadius.
        /// </summary>
        private int _radarSize = 150;

        private int _targetSize = 5;

        private Transform _player;

        public Texture targetBllp;

        private AirPlaneGameManager _gameManager;

        public Texture[] PlayerView;

        public AnimationCurve MoveCurve;

        private float _sceneRotation;

        /// <summary>
        /// Input to MoveCurve: set to 1 on a sharp heading change, counts down by elapsed seconds,
        /// and is reset to 0.25 once it is at or below 0.5.
        /// </summary>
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
            foreach (GameObject current in ModelManager.Instance._currentShowAirPlaneModels)
            {
                if (current != null)
                {
                    Vector3 position = current.transform.position;
                    float distance = Vector3.Distance(position, playerPosition);
                    // The distance includes height, so a model 15 units straight above the player
                    // still counts as in range.
                    if (distance <= this._radarRadius)
                    {
                        this.DrawBlip(playerPosition, position);
                    }
                }
            }
        }

        private void DrawBlipByHeading(Vector3 playerPosition, Vector3 targetPosition, float distance)
        {
            float offsetX = targetPosition.x - playerPosition.x;
            float offsetZ = targetPosition.z - playerPosition.z;
            float bearing = Mathf.Atan2(offsetX, offsetZ) * 57.295776f;
            float playerHeading = this._player.eulerAngles.y;
            float relativeBearing = bearing - playerHeading;
            float blipX = distance * Mathf.Sin(relativeBearing * Mathf.Deg2Rad) / this._radarRadius;
            float blipY = -distance * Mathf.Cos(relativeBearing * Mathf.Deg2Rad) / this._radarRadius;
            blipX *= (float)(this._radarSize / 2);
            blipY *= (float)(this._radarSize / 2);
            blipX += (float)(this._radarSize / 2);
            blipY += (float)(this._radarSize / 2);
            GUI.DrawTexture(new Rect(blipX + (float)Screen.width - (float)this._radarSize, blipY, (float)this._targetSize, (float)this._targetSize), this.targetBllp);
        }

        private void DrawBlip(Vector3 playerPosition, Vector3 targetPosition)
        {
            float offsetX = targetPosition.x - playerPosition.x;
            float offsetZ = targetPosition.z - playerPosition.z;
            float halfSize = (float)(this._radarSize / 2);
            // With the default sizes, a target 15 units along +x gives W - 75 - 75 = W - 150, the
            // radar's left edge, so +x maps left and +z maps down. The blip's top-left corner, not
            // its centre, lands on that point.
            float blipX = (float)Screen.width - halfSize + -offsetX * halfSize / this._radarRadius;
            float blipY = halfSize - -offsetZ * halfSize / this._radarRadius;
            GUI.DrawTexture(new Rect(blipX, blipY, (float)this._targetSize, (float)this._targetSize), this.targetBllp);
        }

        private void DrawRadarBackground()
        {
            if (this._lerp > 0.5f)
            {
                this._lerp -= Time.deltaTime;
            }
            else
            {
                this._lerp = 0.25f;
            }
            // Spin speed is 40 degrees per second, scaled by the curve's value at _lerp.
            this._sceneRotation += Time.deltaTime * 40f * this.MoveCurve.Evaluate(this._lerp);
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[0]);
            // Rotates the GUI matrix around the radar centre; layers 1 and 3 turn by
            // +_sceneRotation and layer 2 by -_sceneRotation, and each pair of calls restores the
            // matrix before the next draw.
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
            // The heading runs from 180 to 540 degrees, so crossing 0/360 jumps by about 360 and
            // counts as a sharp turn below.
            this._heading = 180f + this._player.eulerAngles.y;
            GUIUtility.RotateAroundPivot(this._heading, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            GUI.DrawTexture(new Rect((float)(Screen.width - this._radarSize), 0f, (float)this._radarSize, (float)this._radarSize), this.PlayerView[4]);
            GUIUtility.RotateAroundPivot(-this._heading, new Vector2((float)Screen.width - (float)this._radarSize / 2f, (float)this._radarSize / 2f));
            // A change of more than 2 degrees since the previous GUI call restarts the curve at 1.
            if (Mathf.Abs(this._heading - previousHeading) > 2f)
            {
                this._lerp = 1f;
            }
        }
    }
}
