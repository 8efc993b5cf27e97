/*
 * Shows a fading hint popup for the cube cell under the mouse. Each Update raycasts from the UI
 * camera against one layer; a hit on a CubeCellWidget refills the hint only when the collider
 * changes and keeps the popup showing, while no hit starts a fade-out. DisplayHint records when
 * showing and hiding began, so the fades carry on across frames.
 */
using UnityEngine;
using Svelto.IoC;
using Mothership;
using Loot;

internal sealed class UISelectorHintPopup : HintPopup
{
    public float hintDelayTime = 1.0f;
    public float showSpeed = 1.0f;
    public float hideSpeed = 2.0f;

    /// <summary>
    /// Alpha at the moment hiding began, so a fade-out starts from a partly shown popup instead of
    /// from full opacity.
    /// </summary>
    private float _hidePanelStartAlpha = 1.0f;
    private Camera _uiCam;
    private RaycastHit _hit;
    private CubeTypeID _currentType;
    private float _displayStartTime = 0.0f;
    private float _hideStartTime = 0.0f;
    private bool _displayPopup = false;
    private Collider _lastCollider;
    private LayerMask _layerMask;

    [Inject]
    internal CubeCatalog cubeCatelog
    {
        private get;
        set;
    }
    [Inject]
    internal ICubeValueProvider cubeRecyclerData
    {
        private get;
        set;
    }

    protected override void Start()
    {
        base.Start();

        int layerNumber = LayerMask.NameToLayer(StringLookup.Lookup(1458770967));

        // A single-bit mask restricts the raycast to that one layer.
        _layerMask = 1 << layerNumber;
        UIAnchor anchor = GetComponent<UIAnchor>();
        
        if(anchor != null)
        {
            _uiCam = anchor.uiCamera;
        }

        panel.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        panel.alpha = 0.0f;
        arrowPanel.alpha = 0.0f;
        panel.gameObject.SetActive(false);
        arrowPanel.gameObject.SetActive(false);
    }

    private void DisplayHint(bool display)
    {
        // Only the change from hidden to shown resets alpha and the start time, so repeated calls
        // while hovering keep the fade-in going.
        if(!_displayPopup && display)
        {
            _displayPopup = true;
            panel.gameObject.SetActive(true);
            arrowPanel.gameObject.SetActive(true);
            panel.alpha = 0.0f;
            arrowPanel.alpha = 0.0f;
            _displayStartTime = Time.time;
        }

        if(_displayPopup && !display)
        {
            _displayPopup = false;
            _hidePanelStartAlpha = panel.alpha;
            _hideStartTime = Time.time;
        }

        if(display)
        {
            // Fade-in waits hintDelayTime, then rises at showSpeed per second; with delay 1 and
            // speed 1, 1.5 seconds after hovering starts gives alpha 0.5.
            if(Time.time - _displayStartTime > hintDelayTime)
            {
                float startTime = Time.time - hintDelayTime;
                float t = (startTime - _displayStartTime) * showSpeed;
                float alpha = Mathf.Lerp(0.0f, 1.0f, t);
                panel.alpha = alpha;
                arrowPanel.alpha = alpha;
            }

            PositionPopup();
        }
        else
        {
            // Fades from the recorded alpha at hideSpeed per second; from 1 at speed 2, 0.25
            // seconds gives 0.5 and 0.5 seconds gives 0, which deactivates both panels.
            float t = (Time.time - _hideStartTime) * hideSpeed;
            float alpha = Mathf.Lerp(_hidePanelStartAlpha, 0.0f, t);

            panel.alpha = alpha;
            arrowPanel.alpha = alpha;

            if(panel.alpha <= 0.0f)
            {
                panel.gameObject.SetActive(false);
                arrowPanel.gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        Ray ray = _uiCam.ScreenPointToRay(Input.mousePosition);
        bool hit = false;

        // Rays reach 100 units on the masked layer only, and a hit without a CubeCellWidget counts
        // as a miss.
        if(Physics.Raycast(ray, out _hit, 100.0f, _layerMask))
        {
            CubeCellWidget cube = _hit.collider.gameObject.GetComponent<CubeCellWidget>();
            if(cube != null)
            {
                hit = true;
                HandleButtonHover(cube.type);
            }
        }

        if(!hit)
        {
            DisplayHint(false);
        }
    }

    private void HandleButtonHover(CubeTypeID type)
    {
        // Stops expensive populate if the panel is already visible on the cube
        if(_lastCollider != _hit.collider)
        {
            _lastCollider = _hit.collider;
            FillInCubeHintInfo(cubeCatelog.GetCubeTypeData(type));
            CubeRarity rarity = cubeRecyclerData.GetCubeRarity(type);
            SetUpRarityBackground(rarity);
        }

        DisplayHint(true);
    }
}
