/*
 * Switches the scene between a day look and a night look by changing ambient light, lights,
 * lightmaps, shaders and some building materials. Day mode puts back what night mode changed. The
 * constructor finds the lights and four scene roots by name, and it keeps the lightmaps set at
 * that moment as the day set. Night mode records the originals in two dictionaries, and day mode
 * reads them back. Day mode then applies one of three effect levels to the directional light.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayNightManager {

    //字符串前面加@是为了忽略转义字符
    string sunFlarePath = @"Perfabs/Flares/SpaceSun";
    /// <summary>
    /// Set when day mode first spawns the flare prefab.
    /// </summary>
    Transform sunFlare;
    ProFlare proFlare;

    /// <summary>
    /// These are found by name in the constructor and are null if no such object exists, which is
    /// why every use checks them first.
    /// </summary>
    GameObject _Direction_light;
    GameObject _Other_Lights;

    private const float _ShadowStrength = 0.9f;
    private const float _LightIntensity = 1.0f;

    Color NightAmbientLightColor = new Color(0.4f, 0.4f, 0.4f);
    Color DayAmbientLightColor = new Color(0.7f, 0.7f, 0.7f);

    GameObject builds;
    GameObject roads;
    GameObject items;
    GameObject ground_all;

    // What night mode replaced, so that day mode can put it back.
    LightmapData[] dayLightmaps;
    /// <summary>
    /// Keyed by material rather than renderer because the shader belongs to the shared material.
    /// Many renderers sharing one material give a single entry, and entries persist across
    /// switches.
    /// </summary>
    Dictionary<Material, string> dayShaders = new Dictionary<Material, string>();
    /// <summary>
    /// Keyed by renderer. Night mode fills it for each building material it replaces, and day mode
    /// empties it once they are restored.
    /// </summary>
    Dictionary<MeshRenderer, Material> dayMaterials = new Dictionary<MeshRenderer, Material>();

    struct ShaderName
    {
        public ShaderName(string day, string night)
        {
            this.nDay = day;
            this.nNight = night;
        }
        public string nDay;
        public string nNight;
    }

    /// <summary>
    /// Each entry pairs a day shader with its night shader. Several day shaders map to the same
    /// night shader, so switching back to day restores the shader each material had.
    /// </summary>
    ShaderName[] m_ShaderNames = new ShaderName[]{
        new ShaderName("Mobile/Diffuse","Diffuse"),
        new ShaderName("Mobile/Unlit (Supports Lightmap)","Diffuse"),
        new ShaderName("Mobile/Bumped Diffuse","Diffuse"),
        new ShaderName("Mobile/Particles/Alpha Blended","Legacy Shaders/Transparent/Diffuse"),
    };

    public DayNightManager()
    {
        _Direction_light = GameObject.Find("Directional Light");
        _Other_Lights = GameObject.Find("OtherLights");

        builds = GameObject.Find("Build");
        roads = GameObject.Find("Road");
        items = GameObject.Find("Item");
        ground_all = GameObject.Find("ground_all");
        // Read only here, so the day set is whatever lightmaps exist when this object is built. If
        // they were already cleared by then, day mode restores null.
        dayLightmaps = LightmapSettings.lightmaps;
    }

    /// <summary>
    /// 白天黑夜模式设置
    /// </summary>
    /// <param name="isNight">是否是夜晚</param>
    /// <param name="effectLevel">特效等级（高中低）</param>
    public void SetIsNight(bool isNight,EffectLevel effectLevel)
    {
        Debug.Log("isNight = " + isNight);
        if (isNight)
            InitNightMode();
        else
            InitDayMode(effectLevel);
    }

    /// <summary>
    /// 夜晚模式设置
    /// </summary>
    private void InitNightMode()
    {
        Debug.Log("isNight ~~~~!!!!");
        RenderSettings.ambientLight = NightAmbientLightColor;

        if (_Direction_light)
            _Direction_light.SetActive(false);
        if (_Other_Lights)
            _Other_Lights.SetActive(false);
        // Clearing lightmaps affects the whole scene, not just the named roots; day mode restores them.
        LightmapSettings.lightmaps = null;

       // Shaders are swapped before the building materials are replaced. This way the original
       // atlas material, if it is under a root, has its day shader recorded while it is still on a
       // renderer.
       SetObjectNightModeShader(builds);
       SetObjectNightModeShader(roads);
       SetObjectNightModeShader(items);
       SetObjectNightModeShader(ground_all);

        RenderSettings.fog = false;

        // Each matching renderer draws from 1 to 9, since the upper bound is exclusive. Draws 1, 2
        // and 3 skip the swap, so about one in three keeps its day material.
        System.Random random = new System.Random();
        GameObject[] allObjs = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject objInScene in allObjs)
        {
            MeshRenderer renderer = objInScene.GetComponent<MeshRenderer>();
            if ((renderer != null) && renderer.sharedMaterial.name.Equals("Buildings_DS_Atlas"))
            {
                int draw = random.Next(1,10);
                if (draw < 4)
                {
                    continue;
                }
                Material matObj = null;
                // The night material is loaded by appending _Night to the day material's name
                // under NightMats. The day material is recorded only when that load succeeds, so a
                // failed load leaves nothing to restore.
                UnityEngine.Object obj = Resources.Load("NightMats/" + renderer.sharedMaterial.name + "_Night");
                if(obj)
                {
                    matObj = obj as Material;
                    dayMaterials[renderer] = renderer.sharedMaterial;
                    renderer.sharedMaterial = matObj;
                }else
                {
                    Debug.LogError("matObj = null   Name = " + objInScene + "  MatName = " + renderer.sharedMaterial.name);
                }
            }
        }
    }

    /// <summary>
    /// 白天模式设置
    /// </summary>
    /// <param name="effectLevel"></param>
    private void InitDayMode(EffectLevel effectLevel)
    {
        RenderSettings.ambientLight = DayAmbientLightColor;
        RenderSettings.fog = false;

        // Only the directional light is switched back on. The other lights stay off in day mode
        // because every effect level deactivates them.
        if (_Direction_light && !_Direction_light.activeSelf)
            _Direction_light.SetActive(true);
        LightmapSettings.lightmaps = dayLightmaps;
        // Materials are restored before the shader walk below, so the original atlas materials are
        // back on their renderers when SetObjectDayModeShader looks for night shaders. Otherwise
        // they could keep the night shader.
        foreach (KeyValuePair<MeshRenderer, Material> day in dayMaterials)
            if (day.Key)
                day.Key.sharedMaterial = day.Value;
        dayMaterials.Clear();

        // The flare is spawned on the first call to day mode only.
        if (!sunFlare)
            sunFlare = (UnityEngine.Object.Instantiate(Resources.Load(sunFlarePath)) as GameObject).transform;

        SetObjectDayModeShader(builds);
        SetObjectDayModeShader(roads);
        SetObjectDayModeShader(items);
        SetObjectDayModeShader(ground_all);
        // Only Fast, Simple and Good are handled. Any other value leaves the light settings as
        // they were.
        switch (effectLevel)
        {
            case EffectLevel.Fast:
                SetEffectLevelFast();
                break;
            case EffectLevel.Simple:
                SetEffectLevelSimple();
                break;
            case EffectLevel.Good:
                SetEffectLevelGood();
                break;
        }
 
    }

    /// <summary>
    /// 特效低档
    /// </summary>
    private void SetEffectLevelFast()
    {
        if (_Direction_light)
        {
            Light l = _Direction_light.GetComponent<Light>();
            if (l)
            {
                l.shadows = LightShadows.None;
                l.intensity = _LightIntensity;
            }
        }
        if (_Other_Lights) 
            _Other_Lights.SetActive(false);
    }

    /// <summary>
    /// 特效中档
    /// </summary>
    private void SetEffectLevelSimple()
    {
        if (_Direction_light)
        {
            Light l = _Direction_light.GetComponent<Light>();
            if (l)
            {
                l.shadows = LightShadows.None;
                l.intensity = _LightIntensity;
            }
        }
        if (_Other_Lights)
            _Other_Lights.SetActive(false);
    }

    /// <summary>
    /// 特效高档
    /// </summary>
    private void SetEffectLevelGood()
    {
        if (_Direction_light)
        {
            Light l = _Direction_light.GetComponent<Light>();
            _Direction_light.transform.localEulerAngles = new Vector3(25.58907f, 139.8524f, 42.03717f);
            if (l)
            {
                // Cleared because the lightmaps are removed below, so this light must also light
                // static objects in real time.
                l.alreadyLightmapped = false;
                l.intensity = _LightIntensity;
                // Soft shadows only when the saved quality is High. Any other quality turns
                // shadows off.
                if (GameSave.instance.quality == GameSave.Quality.High)
                { 
                    l.shadows = LightShadows.Soft;
                    l.shadowStrength = _ShadowStrength;        
                }
                else
                {
                    l.shadows = LightShadows.None;
                }
            }
        }
        if (_Other_Lights)
            _Other_Lights.SetActive(false);
        // This undoes the restore done in InitDayMode, so at the Good level the scene runs without
        // lightmaps.
        LightmapSettings.lightmaps = null;
    }

    /// <summary>
    /// 设置夜晚模式下Shader
    /// </summary>
    /// <param name="obj"></param>
    public void SetObjectNightModeShader(GameObject obj)
    {
        if (obj)
        {
            Renderer render = obj.GetComponent<Renderer>();
            // Only the first shared material is checked. Because it is shared, the new shader
            // shows on every renderer using it, inside or outside the roots.
            if (render && render.sharedMaterial)
            {
                Debug.Log("render.sharedMaterial.shader.name = " + render.sharedMaterial.shader.name);
                for (int i = 0; i < m_ShaderNames.Length; i++)
                {
                    // The first entry whose day name matches wins, and shaders not in the table
                    // are left alone. Example: a material on Mobile/Bumped Diffuse is recorded
                    // under that name and set to Diffuse.
                    if (render.sharedMaterial.shader.name.Equals(m_ShaderNames[i].nDay))
                    {
                        dayShaders[render.sharedMaterial] = m_ShaderNames[i].nDay;
                        render.sharedMaterial.shader = Shader.Find(m_ShaderNames[i].nNight);
                        break;
                    }
                }

            }

            foreach (Transform trans in obj.transform)
                SetObjectNightModeShader(trans.gameObject);
        }
    }

    /// <summary>
    /// 设置白天模式下Shader
    /// </summary>
    /// <param name="obj"></param>
    public void SetObjectDayModeShader(GameObject obj)
    {
        // This reverses the night mapping by matching the night shader name: a material goes back
        // to the day shader it had, or else to the first matching entry.
        if (obj)
        {
            Renderer render = obj.GetComponent<Renderer>();
            if (render && render.sharedMaterial)
            {
                for (int i = 0; i < m_ShaderNames.Length; i++)
                {
                    if (render.sharedMaterial.shader.name.Equals(m_ShaderNames[i].nNight))
                    {
                        string day;
                        // Example: that Bumped material, now on Diffuse, matches the first entry
                        // by night name. The recorded name still brings back Mobile/Bumped Diffuse
                        // rather than Mobile/Diffuse.
                        render.sharedMaterial.shader = Shader.Find(dayShaders.TryGetValue(render.sharedMaterial, out day) ? day : m_ShaderNames[i].nDay);
                        break;
                    }
                }

            }

            foreach (Transform trans in obj.transform)
                SetObjectDayModeShader(trans.gameObject);
        }
    }
}
