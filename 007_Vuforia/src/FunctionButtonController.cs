/*
 * Lays out 3D menu buttons on an arc and turns the whole arc horizontally to follow where the
 * camera faces. Awake indexes the prebuilt FunctionButton children of containerPivot by name.
 * AddRange adds temporary buttons built from a "FunctionButton" resource. Init(activeNames)
 * removes the temporary buttons, shows the named prebuilt ones and places them along a circle.
 * UpdateButtonPlace turns this object only once the camera's heading leaves a window of
 * rotateAngle degrees, while Calibration snaps it to the heading over three frames. Because Init
 * destroys temporary buttons first, AddRange has to be called after Init for them to remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UniRx;
using UnityEngine.SceneManagement;

public class FunctionButtonController : MonoBehaviour
{
    /// <summary>
    /// Angle in degrees between neighbouring buttons along the arc.
    /// </summary>
    public float buttonAngleDistance = 35;
    public float radius = 4f;
    /// <summary>
    /// Added to the arc's half-spread to give the width of the dead zone that UpdateButtonPlace
    /// allows before turning.
    /// </summary>
    public float sideGapAngle = 5;//两侧空隙
    public Transform containerPivot;
    /// <summary>
    /// Camera rotator taken from PlayerManager. Its forward direction, flattened to the horizontal,
    /// is the heading the arc follows.
    /// </summary>
    private Transform rotater;

    private Vector3 vectorUp = Vector3.up;
    private Vector3 vectorZero = Vector3.zero;

    private Transform m_transform;

    private Dictionary<string, FunctionButton> functionButtons = new Dictionary<string, FunctionButton>();
    private Dictionary<string, FunctionButton> functionTempButtons = new Dictionary<string, FunctionButton>();

    private List<string> activeFunctionButtonNames = new List<string>();
    private List<string> activeFunctionTempButtonNames = new List<string>();

    /// <summary>
    /// Half-width in degrees of the window in which the camera may turn without the arc following.
    /// It holds 50 until the first Init.
    /// </summary>
    private float rotateAngle = 50;
    private IDisposable calibrationDisposable;

    public void Init(string[] activeNames)
    {
        ResetButtons();
        List<Transform> buttonTransforms = new List<Transform>();
        foreach (var name in activeNames)
        {
            FunctionButton functionButton;
            if (functionButtons.TryGetValue(name,out functionButton)) {
                functionButton.Visible(true);
                buttonTransforms.Add(functionButton.container.transform);
            }
            else
            {
                // On an unknown name the method stops at once: buttons shown earlier in the loop
                // stay visible, and activeFunctionButtonNames keeps its previous contents.
                Debug.LogError("按钮不存在");
                return;
            }
        }
        activeFunctionButtonNames.Clear();
        activeFunctionButtonNames.AddRange(activeNames);

        // ResetButtons has just emptied functionTempButtons, so here this count equals the number
        // of named buttons.
        int buttonCount = buttonTransforms.Count + functionTempButtons.Count;

        for (int i = 0; i < buttonCount; i++)
        {
            // Button i gets angle -i*buttonAngleDistance on a circle of the given radius. With 35°
            // that is 0, -35 and -70 for three buttons, and each button is then turned to face
            // this object's position.
            buttonTransforms[i].localPosition = Helper.GetCircleFun(vectorZero, radius, 0, -i * buttonAngleDistance);
            buttonTransforms[i].LookAt(GetCenter());
        }
        // Half of the arc's spread. For three buttons at 35° this is (3-1)*35/2 = 35.
        float angle = (buttonCount - 1) * buttonAngleDistance / 2;
        // Turns the pivot about the vertical axis by -(angle+90) degrees, for example -125 for
        // three buttons at 35°.
        containerPivot.localEulerAngles = -vectorUp * (angle + 90);
        // With several buttons the window is the half-spread plus the side gap, for example 35+5 =
        // 40. With one button or none it is 0, so any deviation turns the arc.
        if (buttonCount > 1)
        {
            rotateAngle = angle + sideGapAngle;
        }
        else
        {
            rotateAngle = 0;
        }

    }

    public void UpdateButtonPlace() {
        // A camera pointing straight up or down flattens to a zero vector with no heading, so
        // nothing is turned.
        if (GetFacingDirection() == vectorZero) return;
        // Only the part beyond the window is turned, which leaves the heading at the window's
        // edge. For example, a heading 55° away with rotateAngle 40 turns the arc by 15°.
        float angle = Vector3.Angle(GetFacingDirection(), m_transform.forward) - rotateAngle;
        if (angle > 0) {
            Rotate(angle);
        }
    }

    public void AddRange(List<FunctionButton.FunctionButtonInfo> infos)
    {
        // Entries are dropped from the maps only; destroying the previous temporary objects is
        // done by ResetButtons.
        functionTempButtons.Clear();
        activeFunctionTempButtonNames.Clear();
        foreach (var info in infos)
        {
            GameObject obj = Instantiate(Resources.Load("FunctionButton")) as GameObject;
            obj.transform.SetParent(containerPivot);
            obj.transform.localScale = Vector3.one;
            // The prefab must have a child named "Button". Its FunctionButton is reused, or one is
            // added if it has none.
            var button = obj.transform.FindChild("Button").gameObject;
            FunctionButton functionButton = button.GetComponent(typeof(FunctionButton)) as FunctionButton;
            if (!functionButton) {
                functionButton = button.AddComponent<FunctionButton>();
            }
            // buttonObj points at the whole instantiated object, so ResetButtons destroys the
            // entire instance.
            info.buttonObj = obj;
            functionButton.Init(info);
            // Two infos with the same buttonName make Add throw.
            functionTempButtons.Add(info.buttonName, functionButton);
            activeFunctionTempButtonNames.Add(info.buttonName);
        }
    }

    public FunctionButton GetButton(string name)
    {
        FunctionButton functionButton;
        // Prebuilt buttons are looked up first and temporary ones second. A name found in neither
        // throws KeyNotFoundException.
        functionButtons.TryGetValue(name, out functionButton);
        if (functionButton == null)
        {
            functionButton = functionTempButtons[name];
        }
        return functionButton;
    }

    public void Visible(bool visible)
    {
        activeFunctionButtonNames.ForEach(__ =>
        {
            functionButtons[__].Visible(visible);
        });
        activeFunctionTempButtonNames.ForEach(__ =>
        {
            functionTempButtons[__].Visible(visible);
        });
    }

    public void Calibration()
    {
        if (calibrationDisposable!=null)
        {
            calibrationDisposable.Dispose();
        }
        // Any running calibration is disposed before a new one starts, so at most one runs at a
        // time.
        calibrationDisposable = Observable.FromMicroCoroutine(ICalibration).Subscribe();
    }

    private void Awake()
    {
        // PlayerManager.Instance and its rotateCamera must already exist when this Awake runs.
        rotater = PlayerManager.Instance.rotateCamera.cameraRotater;
        m_transform = transform;
        var buttons = containerPivot.GetComponentsInChildren<FunctionButton>().ToList();
        // All buttons are initialised before indexing, because Init sets the buttonName used as
        // the key.
        buttons.ForEach(__ =>
        {
            __.Init();
        });
        buttons.ForEach(__ =>
        {
            functionButtons.Add(__.functionButtonInfo.buttonName, __);
        });
    }

    private void ResetButtons()
    {
        foreach (var funcButton in functionTempButtons.Values)
        {
            Destroy(funcButton.functionButtonInfo.buttonObj);
        }
        functionTempButtons.Clear();
        activeFunctionTempButtonNames.Clear();
        foreach (var funcButton in functionButtons.Values)
        {
            funcButton.Visible(false);
        }
    }

    private Vector3 GetCenter()
    {
        return m_transform.position;
    }

    private Vector3 GetFacingDirection() {
        // Projecting onto the horizontal plane ignores the camera's pitch, so only yaw drives the
        // arc.
        return Vector3.ProjectOnPlane(rotater.forward, vectorUp);
    }

    private void Rotate(float angle) {
        // Helper.VectorSide picks the sign, so the turn goes toward the side on which the heading
        // lies.
        m_transform.Rotate(vectorUp, Helper.VectorSide(GetFacingDirection(), m_transform.forward, vectorUp) ? angle : -angle);
    }

    private IEnumerator ICalibration() {
        // Three passes, one per frame, each measuring the remaining angle afresh from the current
        // transforms.
        for (int i = 3; i > 0; i--)
        {
            Rotate(Vector3.Angle(GetFacingDirection(), m_transform.forward));
            yield return null;
        }
        // The subscription disposes of itself after the last pass.
        calibrationDisposable.Dispose();
    }

    private void OnDestroy()
    {
        if (calibrationDisposable!=null)
        {
            calibrationDisposable.Dispose();
        }
    }
}
