/*
 * Shows the selectable car model in the car-select scene and keeps it in step with the saved car
 * choice. Start activates the car transforms and collects them, and Reset then shows the saved car
 * with its saved skin while hiding the rest. Next and Pre change the saved car, reset the orbit
 * camera and call Reset again. A rotation speed is set by drag input and decays each frame once
 * the press is released.
 */
using UnityEngine;
using System.Collections;

public class ChooseCar3D : Singleton<ChooseCar3D>
{
    public Transform[] m_carGroup;
    public ArrayList m_carArray = new ArrayList();

    public Transform m_curTrans;
    public MeshRenderer[] curRender;

    #region Rotation
    //---------------------------------
    float _RotateSpeed;//转动速度
    bool isOnPressed = false;
    //---------------------------------
    #endregion

    #region CHECK INSTALLED

    public Camera _ChoiseCarCamera;
    #endregion


    /// <summary>
    /// Registers this component as the singleton instance before any Start runs, so other layers
    /// can reach it from their own Start.
    /// </summary>
    void Awake()
    {
        InitInstance();
    }
    // Use this for initialization
    void Start()
    {
        // Only index 0 of m_carGroup is read here, so m_carArray holds one transform and Reset
        // indexes it the same way.
        for (int i = 0; i < 1; i++)
        {
            GameObject tempGO = m_carGroup[i].gameObject;
            tempGO.layer = LayerMask.NameToLayer("Default");
            
            
            tempGO.SetActive(true);
            m_carArray.Add(tempGO.transform);
        }
        // Runs after m_carArray is filled, because Reset casts its entries to Transform by index.
        Reset();
    }

    /// <summary>
    /// Indexes curRender by the saved car's enum value, so curRender must have an entry for every
    /// car value that can be saved.
    /// </summary>
    public MeshRenderer GetCurMesh()
    {
        return curRender[(int)GameSave.instance.currentCar];
    }

    /// <summary>
    /// Activates the car whose index matches GameSave.currentCar and deactivates every other
    /// collected car. For the current car it sets the title sprite, clears the local rotation and
    /// applies the material picked by the saved skin index.
    /// </summary>
    public void Reset()
    {

        for (int i = 0; i < 1; i++)
        {
            Transform car = (Transform)m_carArray[i];
            if (i == (int)GameSave.instance.currentCar)
            {
                // The title is built from the one-based car number: index 0 gives carNumber 1 and
                // the sprite name "maincar1title".
                int carNumber = i + 1;
                Singleton<MainLayer>.instance.spname.spriteName = "maincar" + carNumber.ToString("d1") + "title";
                m_curTrans = car;
                m_curTrans.gameObject.SetActive(true);
                m_curTrans.localRotation = Quaternion.identity;
                GetCurMesh().sharedMaterial = SkinManager.instance.GetCurrentMat()[GameSave.instance.GetCarSkin(GameSave.instance.currentCar)];

            }
            else
            {
                if (car.gameObject.activeSelf)
                {
                    car.gameObject.SetActive(false);
                }
            }
        }
    }

    public void Next()
    {
        int currentcar = (int)GameSave.instance.currentCar;
        currentcar += 1;
        // With a bound of 1, any step forward wraps to 0.
        if (currentcar >= 1)
        {
            currentcar = 0;
        }
        GameSave.instance.currentCar = (CarType)currentcar;
        Singleton<ChooseCarCamera>.instance.ReSetCamera();
        Reset();
    }

    public void Pre()
    {
        int currentcar = (int)GameSave.instance.currentCar;
        currentcar -= 1;
        // Stepping back from 0 stays at 0.
        if (currentcar < 0)
        {
            currentcar = 0;
        }
        GameSave.instance.currentCar = (CarType)currentcar;
        Singleton<ChooseCarCamera>.instance.ReSetCamera();
        Reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOnPressed)
            return;
        // Scales the speed by 0.8 each frame: 10 becomes 8, then 6.4, and it snaps to 0 once it
        // lies within ±0.001.
        _RotateSpeed *= 0.8f;
        if (_RotateSpeed < 0.001f && _RotateSpeed >= -0.001f)
        {
            _RotateSpeed = 0f;
        }
    }

    public void OnDrag(float x)
    {
        // Scales the drag amount by 180/1024: a drag of 512 gives a speed of 90.
        float deltaY = x * 180 / 1024;
        _RotateSpeed = deltaY;
    }

    public void OnPressed(bool press)
    {
        isOnPressed = press;
    }

    /// <summary>
    /// 隐藏选车
    /// </summary>
    public void hideChoiceCar()
    {
        _ChoiseCarCamera.enabled = false;
    }

    /// <summary>
    /// 显示选车
    /// </summary>
    public void showChoiceCar()
    {
        _ChoiseCarCamera.enabled = true;
    }
}
