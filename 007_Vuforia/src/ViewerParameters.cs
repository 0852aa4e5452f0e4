/*
 * Keeps headset lens profiles in a JSON file and holds the selected profile in static fields for
 * Vuforia's eyewear controller. CreateParameterFile must run first. It records the file path,
 * writes a single default profile if no file exists, and loads the profile at the index the
 * connect manager reports. The file is read once and cached in _viewerList. Every save writes the
 * whole list, drops the cache and reloads the static fields, so GetParameters reflects the last
 * saved file.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Vuforia;

public class ViewerParameters
{
    /// <summary>
    /// The selected profile converted to Vuforia types. These fields change only in SetParameters.
    /// </summary>
    private static string m_name;
    private static string m_Manufacturer;
    private static float m_Version;
    private static ViewerButtonType m_ButtonType;
    private static float m_ScreenToLensDistance;
    private static float m_InterLensDistance;
    private static ViewerTrayAlignment m_TrayAlignment;
    private static float m_LensCenterToTrayDistance;
    private static Vector2 m_DistortionCoefficients;
    private static Vector4 m_FieldOfView;
    private static bool m_ContainsMagnet;

    public static void CreateParameterFile(string filePath)
    {
        m_filePath = filePath;
        if (!File.Exists(filePath))
        {
            var viewerParameters = new ViewerList();
            viewerParameters.ParametersList = new List<Parameters>();
            var parameter = new Parameters();
            parameter.Name = "默认眼镜";
            parameter.Manufacturer = string.Empty;
            parameter.Version = 1f;
            parameter.ButtonType = 0;
            parameter.ScreenToLensDistance = 0.042f;
            parameter.InterLensDistance = 0.0600f;
            parameter.TrayAlignment = 0;
            parameter.LensCenterToTrayDistance = 0.0350f;
            // Vector values are stored as ';'-separated text and parsed in SetParameters.
            parameter.DistortionCoefficients = "0.441;0.156";
            parameter.FieldOfView = "29.5;29.5;29.5;29.5";
            parameter.ContainsMagnet = 0;
            viewerParameters.ParametersList.Add(parameter);
            SaveParamtersFile(viewerParameters);
        }
        // Runs even when the file already existed, so the fields come from the stored profile
        // rather than the defaults.
        SetParameters();
    }

    public static DigitalEyewearARController.SerializableViewerParameters GetParameters()
    {
        // Builds a new object on each call from the cached fields. Editing it does not change the
        // stored profile.
        return new DigitalEyewearARController.SerializableViewerParameters
        {
            Name = m_name,
            Manufacturer = m_Manufacturer,
            Version = m_Version,
            ButtonType = m_ButtonType,
            ContainsMagnet = m_ContainsMagnet,
            DistortionCoefficients = m_DistortionCoefficients,
            FieldOfView = m_FieldOfView,
            InterLensDistance = m_InterLensDistance,
            LensCenterToTrayDistance = m_LensCenterToTrayDistance,
            ScreenToLensDistance = m_ScreenToLensDistance,
            TrayAlignment = m_TrayAlignment
        };
    }

    public static void SetInterLensDistance(float distance)
    {
        // Applies the distance to every stored profile, not just the selected one. The save then
        // reloads the static fields.
        foreach (var parameters in GetParameterList().ParametersList)
        {
            parameters.InterLensDistance = distance;
        }
        SaveParamtersFile();
    }


    public static void SaveParamtersFile()
    {
        SaveParamtersFile(GetParameterList());
    }

    public static void SaveParamtersFile(ViewerList viewerList)
    {
        File.WriteAllText(m_filePath, JsonConvert.SerializeObject(viewerList, Formatting.Indented));
        // Clearing the cache makes SetParameters re-read the file just written instead of a list
        // held from before.
        _viewerList = null;
        SetParameters();
    }

    private static void SetParameters()
    {
        // The index comes from the connect manager. An index outside the list throws
        // ArgumentOutOfRangeException.
        var viewerParameters = GetParameterList().ParametersList[PlayerManager.Instance.connectManager.LoadSelectViewerIndex()];
        m_name = viewerParameters.Name;
        m_Manufacturer = viewerParameters.Manufacturer;
        m_Version = viewerParameters.Version;
        // Ints from the file are cast directly to the Vuforia enums. ContainsMagnet becomes true
        // only for the value 1.
        m_ButtonType = (ViewerButtonType)viewerParameters.ButtonType;
        m_ScreenToLensDistance = viewerParameters.ScreenToLensDistance;
        m_InterLensDistance = viewerParameters.InterLensDistance;
        m_TrayAlignment = (ViewerTrayAlignment)viewerParameters.TrayAlignment;
        m_LensCenterToTrayDistance = viewerParameters.LensCenterToTrayDistance;
        // Parsed from ';'-separated text: "0.441;0.156" gives the two coefficients, and the field
        // of view holds four values.
        m_DistortionCoefficients = (Vector2)Helper.SplitString<Vector2>(viewerParameters.DistortionCoefficients, ';');
        m_FieldOfView = (Vector4)Helper.SplitString<Vector4>(viewerParameters.FieldOfView, ';');
        m_ContainsMagnet = viewerParameters.ContainsMagnet == 1;
    }

    /// <summary>
    /// Root object of the JSON file. The selected profile is picked from ParametersList by index.
    /// </summary>
    [System.Serializable]
    public class ViewerList
    {
        public List<Parameters> ParametersList;
    }

    /// <summary>
    /// One stored profile. Enums are kept as ints and vectors as ';'-separated text, both converted
    /// in SetParameters.
    /// </summary>
    [System.Serializable]
    public class Parameters
    {
        public string Name;
        // <summary> "Google" for Cardboard V1 or "Cardboard" for all other models </summary>
        public string Manufacturer;
        // <summary> Cardboard version number </summary>
        public float Version;
        // <summary> See ViewerParameters.ButtonType.</summary>
        public int ButtonType;
        // <summary> The distance from the device display to the point
        // where the user's eyes look through the lenses. </summary>
        public float ScreenToLensDistance;
        // <summary> The distance between the center of the lenses inside the viewer. </summary>
        public float InterLensDistance;
        // <summary> See ViewerParameters.TrayAlignment.</summary>
        public int TrayAlignment;
        // <summary> The distance from the center of the lenses to the bottom of the device.
        // Within the following virtual reality SDK version 0.9.5, this value is 
        // always at the GoogleCardboardController prefab level in the Inspector along with the rest of the viewer’s
        // field of view parameters. </summary>
        public float LensCenterToTrayDistance;
        // <summary> Second-order distortion coefficients to correct radial distortion for the camera passthrough. </summary>
        public string DistortionCoefficients;
        // <summary>field of view angles</summary>
        public string FieldOfView;
        // <summary>viewer contains magnet</summary>
        public int ContainsMagnet;

        public override string ToString()
        {
            return "Name " + Name + "\n" + "Version " + Version + "\n" + "FOV " + FieldOfView;
        }
    }

    // This is the name of the file containing the viewer profile's parameter file.
    private static string m_filePath;
    /// <summary>
    /// Parsed contents of the file. While it is null, the next GetParameterList reads the file
    /// again.
    /// </summary>
    private static ViewerList _viewerList;

    private static ViewerList GetParameterList()
    {
        if (_viewerList != null)
            return _viewerList;
        // Throws if the file does not exist, so CreateParameterFile must have run. A JSON text of
        // null gives a null list.
        var reader = new StreamReader(m_filePath);
        _viewerList = new ViewerList();
        _viewerList = JsonConvert.DeserializeObject<ViewerList>(reader.ReadToEnd());
        reader.Dispose();
        return _viewerList;
    }
}
