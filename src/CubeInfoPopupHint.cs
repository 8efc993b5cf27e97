/*
 * Shows a cube info hint popup that fades in after a delay and fades out when hidden. Callers fill
 * the text with SetUpLabelsForCubeType and call Show or Hide, which only set flags. Update passes
 * the requested state to DisplayHint every frame. DisplayHint repositions the popup once after a
 * positioned Show, switches the panel and arrow on at state changes, and lerps their alpha over
 * time. panel, arrowPanel, border and panelOffsetAbove come from the HintPopup base.
 */
using Loot;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeInfoPopupHint : HintPopup
{
    [Inject]
    internal CubeCatalog cubeCatelog { private get; set; }
    
    public UILabel      headerLabel;

    public GameObject   rosettePanel;
    
    private float _displayStartTime;
    
    public float hintDelayTime = 1.0f;
    
    public float showSpeed = 0.5f;
    
    public float hideSpeed = 2.0f;
    
    private bool _displayPopup = false;
    
    private bool _controllerRequestsShow = false;
    
    private Vector3 _popuPosition;
    
    private Vector3 _popupOffset;

    private bool _forceReposition = false;
    
    private float _hideStartTime;
    
    private float _hidePanelStartAlpha = 1.0f;

    public void SetUpLabelsForCubeType(CubeTypeData cs, CubeRarity r)
    {
        FillInCubeHintInfo(cs);

        headerLabel.text = StringTableBase<StringTable>.Instance.GetString(cs.nameStrKey);
        
        SetUpRarityBackground(r);
    }

    public void Show(Vector3 position, Vector3 popupOffset, bool hideRossete)
    {
        _popuPosition = position;
        
        _popupOffset = popupOffset;
        
        // The rosette is shown only when hideRossete is false.
        rosettePanel.SetActive(hideRossete == false);
        
        _controllerRequestsShow = true;

        _forceReposition = true;
    }
    
    /// <summary>
    /// Unlike the positioned overload, this keeps the last position and does not trigger a
    /// reposition.
    /// </summary>
    public void Show()
    {
        _controllerRequestsShow = true;
    }
    
    public void Hide()
    {
        _controllerRequestsShow = false;
    }

    protected override void Start()
    {
        base.Start();
        
        // The panel starts inactive once base setup has run, so nothing shows until Show is
        // called.
        panel.gameObject.SetActive(false);
    }
    
    private void DisplayHint(bool state)
    {
        if (_forceReposition)
        {
            PositionPopup();

            _forceReposition = false;
        }

        if (_displayPopup == false && state == true) // show popup
        {
            _displayPopup = true;
            
            panel.gameObject.SetActive(true);

            arrowPanel.gameObject.SetActive(true);
            
            // Alpha is reset to zero so each fade-in starts from invisible.
            panel.alpha = 0.0f;

            arrowPanel.alpha = 0.0f;
            
            _displayStartTime = Time.time;
        }       
        
        if (_displayPopup == true && state == false) // Hide popup
        {
            _displayPopup = false;
            
            // The current alpha is captured so a hide during a partial fade-in fades down from
            // that value instead of jumping to 1.
            _hidePanelStartAlpha = panel.alpha;
            
            _hideStartTime = Time.time;
        }

        if (state == true)
        {
            if (Time.time - _displayStartTime > hintDelayTime)
            {
                // Example with hintDelayTime 1 and showSpeed 0.5: two seconds after showing, c is
                // 0.5 and alpha is 0.5. Full opacity comes at three seconds, because Mathf.Lerp
                // clamps c to the range 0 to 1.
                var c = (Time.time - hintDelayTime - _displayStartTime) * showSpeed;
                
                var a =  Mathf.Lerp(0.0f, 1.0f, c);

                panel.alpha = a;

                arrowPanel.alpha = a;
            }            
        }
        else
        {
            // With hideSpeed 2 and a start alpha of 1, alpha reaches zero 0.5 seconds after the
            // hide began.
            var c = (Time.time - _hideStartTime) * hideSpeed;

            var a = Mathf.Lerp(_hidePanelStartAlpha, 0.0f, c);

            panel.alpha = a;

            arrowPanel.alpha = a;

            // This branch runs every frame while hidden, so the panel and arrow are deactivated as
            // soon as alpha has reached zero.
            if (panel.alpha <= 0.0f)
            {
                this.panel.gameObject.SetActive(false);

                this.arrowPanel.gameObject.SetActive(false);
            }
        }
    }
    
    private void PositionPopup()
    {
        // Converts the screen position to coordinates relative to the screen centre and keeps the
        // arrow's own z. For example, with a width of 1920, an x of 1500 becomes 540.
        var adjustedPosition = new Vector3(_popuPosition.x - Screen.width/2, _popuPosition.y - Screen.height/2, arrowPanel.transform.localPosition.z);
        
        // On the left half, including exactly the middle, the arrow moves right by the offset and
        // turns 90 degrees. The panel sits above it by the border height plus panelOffsetAbove.
        if (_popuPosition.x <= Screen.width/2)
        {
            adjustedPosition.x += _popupOffset.x;
            
            arrowPanel.transform.localPosition = adjustedPosition;

            arrowPanel.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
            
            panel.transform.localPosition = adjustedPosition + new Vector3(panelOffsetAbove.x, border.height + panelOffsetAbove.y, 0.0f);
        }

        // On the right half the layout is mirrored: the offset is subtracted, the arrow turns -90
        // degrees and the panel's x offset is negated.
        if (_popuPosition.x > Screen.width/2)
        {
            adjustedPosition.x -= _popupOffset.x;

            arrowPanel.transform.localPosition = adjustedPosition;

            arrowPanel.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
            
            panel.transform.localPosition = adjustedPosition + new Vector3(-panelOffsetAbove.x, border.height + panelOffsetAbove.y, 0.0f);
        }
    }
    
    private void Update()
    {
        if (_controllerRequestsShow)
        {
            DisplayHint(true);
        }
        else
        {
            DisplayHint(false);
        }
    }
}
