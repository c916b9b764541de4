/*
 * Renders one team's score, name and percent, with a bar that rises in proportion to the team's
 * percent over its maxPercent. Initialize binds the team and builds the percent format. SetImages,
 * SetTexts and SetRiseScale apply skin settings, and the Setup methods place the card before a
 * reveal. DoRise and DoStep reveal the percent, and FinishScoreCard animates banking into the
 * score. The animated coroutines update texts and bar for one frame and then start a fresh copy
 * with the advanced time. Every bar change goes through SetRisingBarPercent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class DynamicScorecard : MonoBehaviour
{
    [SerializeField] private TeamClass _team;
    [SerializeField] private TextMeshProUGUI _scoreText;
    [SerializeField] private TextMeshProUGUI _nameText;
    [SerializeField] private TextMeshProUGUI _percentText;

    [SerializeField] private Image _foreground11;
    [SerializeField] private Image _scoreBase15;
    [SerializeField] private Image _teamColor16;
    [SerializeField] private Image _scoreOverlay17;
    [SerializeField] private Image _scoreFrame18;
    [SerializeField] private Image _teamNameplate21;
    [SerializeField] private Image _barChannel30;
    [SerializeField] private Image _risingBarBase31;
    [SerializeField] private Image _risingBarColor32;
    [SerializeField] private Image _risingBarOverlay33;
    /// <summary>
    /// x is the part of the bar always visible and y the full travel, in the same local units.
    /// SetRisingBarPercent shows how both are used.
    /// </summary>
    [SerializeField] private Vector2 _risingBarRange = new Vector2(0, 100);
    [SerializeField] private Image _percentFrame35;

    /// <summary>
    /// Set to true when SetImages switches the bar base to sliced drawing.
    /// </summary>
    private bool slicedRiseBackground;

    private NumberFormatInfo _percentageFormat;

    #region Graphic Asset Setters
    public void Initialize(TeamClass thisTeam)
    {
        _team = thisTeam;

        _nameText.text = _team.TeamName;
        _scoreText.text = _team.GetTotalScore().ToString();
        
        // Pattern 1 puts the sign right after the number, and no decimals are kept. So 0.456
        // formats as 46% and -0.2 as -20%. Initialize must run before the formatting calls below.
        _percentageFormat = new NumberFormatInfo();
        _percentageFormat.PercentPositivePattern = 1;
        _percentageFormat.PercentNegativePattern = 1;
        _percentageFormat.PercentDecimalDigits = 0;
        _percentText.text = _team.GetPercent(false).ToString("P", _percentageFormat);
    }

    /// <summary>
    /// A null sprite leaves the scene's sprite in place. The team colour always tints the colour
    /// layer and the rising bar, so _team must already be set by Initialize.
    /// </summary>
    public void SetImages(Sprite teamNameplateSprite,
        Sprite scoreBaseSprite,
        Sprite teamColorSprite,
        Sprite scoreOverlaySprite,
        Sprite scoreFrameSprite,
        Sprite barChannelSprite,
        Sprite risingBarBaseSprite,
        Sprite percentFrameSprite,
        Sprite risingBarColorSprite,
        Sprite risingBarOverlaySprite,
        Sprite foregroundSprite)
    {
        if (percentFrameSprite!=null)
        {// exist
            _percentFrame35.sprite = percentFrameSprite;
        }
        if (foregroundSprite != null)
        {// exist
            _foreground11.sprite = foregroundSprite;
        }
        
        if (scoreBaseSprite != null)
        {// exist
            _scoreBase15.sprite = scoreBaseSprite;
        }

        if (teamColorSprite != null)
        {// exist
            _teamColor16.sprite = teamColorSprite;
        }

        if (scoreOverlaySprite != null)
        {// exist
            _scoreOverlay17.sprite = scoreOverlaySprite;
        }

        if (scoreFrameSprite != null)
        {// exist
            _scoreFrame18.sprite = scoreFrameSprite;
        }

        if (teamNameplateSprite != null)
        {// exist
            _teamNameplate21.sprite = teamNameplateSprite;
        }

        if (barChannelSprite != null)
        {// exist
            _barChannel30.sprite = barChannelSprite;
        }

        if (risingBarBaseSprite != null)
        {// exist
            _risingBarBase31.sprite = risingBarBaseSprite;
        }

        if (risingBarColorSprite != null)
        {// exist
            _risingBarColor32.sprite = risingBarColorSprite;
        }

        if (risingBarOverlaySprite != null)
        {// exist
            _risingBarOverlay33.sprite = risingBarOverlaySprite;
        }

        _teamColor16.color = _team.teamColor;
        _risingBarColor32.color = _team.teamColor;

        // A base sprite with nine-slice borders is drawn sliced, so it stretches without
        // distorting its corners.
        if (risingBarBaseSprite != null && risingBarBaseSprite.border != Vector4.zero)
        {
            slicedRiseBackground = true;
            _risingBarBase31.type = Image.Type.Sliced;
        }
    }

    public void SetTexts(Vector2 scorePosition,
        Vector2 namePosition,
        Vector2 percentPosition,
        Color scoreColor,
        Color nameColor,
        Color percentColor)
    {
        // These are anchored positions, measured from each text's own anchors.
        _scoreText.transform.GetComponent<RectTransform>().anchoredPosition = scorePosition;
        _nameText.transform.GetComponent<RectTransform>().anchoredPosition = namePosition;
        _percentText.transform.GetComponent<RectTransform>().anchoredPosition = percentPosition;

        _scoreText.color = scoreColor;
        _nameText.color = nameColor;
        _percentText.color = percentColor;
    }

    public void SetRiseScale(Vector2 riseScale)
    {
        _risingBarRange = riseScale;
    }

    public Sprite ChangeSpriteBounds(Sprite oldSprite)
    {
        // Builds a sprite over the whole texture, with a centre pivot, 100 pixels per unit and the
        // border from ImagePositionCheck. The new sprite is returned and is not assigned to any
        // image.
        var newBounds = ImagePositionCheck.GetSpriteBounds(oldSprite.texture);

        var newRect = new Rect(0, 0, oldSprite.texture.width, oldSprite.texture.height);

        Debug.Log(newBounds);

        return Sprite.Create(oldSprite.texture, newRect, new Vector2(0.5f, 0.5f), 100.0f, 1, SpriteMeshType.FullRect, newBounds);
    }
    #endregion
    #region Setup Functions
    //Called at the start of the leaderboard display
    public void SetupInstant()
    {
        // Shows the team's current percent and score at once, with no animation.
        _percentText.text = _team.GetPercent(false).ToString("P", _percentageFormat);
        SetRisingBarPercent(_team.GetPercent(false));
        _scoreText.text = _team.GetTotalScore().ToString();
    }

    public void SetupStep()
    {
        // Step and rise both start with an empty bar and 0%, while the score already shows the
        // total.
        _scoreText.text = _team.GetTotalScore().ToString();
        _percentText.text = 0 + "%";
        SetRisingBarPercent(0);
    }

    public void SetupRise()
    {
        _scoreText.text = _team.GetTotalScore().ToString();
        _percentText.text = 0 + "%";
        SetRisingBarPercent(0);
    }
    #endregion
    #region State Setting
    public void DoInstant()
    {
        // Banks first, so the percent and score shown are the team's values after banking.
        _team.BankPoints();
        _percentText.text = _team.GetPercent(false).ToString("P", _percentageFormat);
        _scoreText.text = _team.GetTotalScore().ToString();
    }

    public void DoStep()
    {
        _scoreText.text = _team.GetTotalScore().ToString();
        _percentText.text = _team.GetPercent(false).ToString("P", _percentageFormat);
        SetRisingBarPercent(_team.GetPercent(false));
    }

    /// <summary>
    /// With no target, the rise heads for the team's maxPercent, so every bar climbs at the same
    /// rate and stops once it passes its own percent.
    /// </summary>
    public void DoRise(float time, float? maxPercent = null)
    {
        float targetPercent;
        if (maxPercent == null)
        {
            targetPercent = _team.maxPercent;
        }
        else
        {
            targetPercent = (float)maxPercent;
        }
        StartCoroutine(RiseScore(time, 0, targetPercent, 0));
    }

    private IEnumerator RiseScore(float goalTime,
        float currentTime,
        float maxPercent,
        float currentPercent)
    {
        var teamPercent = _team.GetPercent(false);

        // Ends when time runs out or the previous frame's value reached the team percent, and then
        // snaps to exact values. For example, with goal 1 s, max 1.0 and team 0.4, the value
        // passes 0.4 near 0.4 s and the next pass shows exactly 40%.
        if (currentTime >= goalTime || currentPercent >= teamPercent)
        {
            _percentText.text = teamPercent.ToString("P", _percentageFormat);
            _scoreText.text = _team.GetTotalScore().ToString();
            SetRisingBarPercent(teamPercent);
            yield return null;
        }
        else
        {
            var lerpPoint = Mathf.Clamp(currentTime / goalTime, 0, 1);
            var percent = Mathf.Lerp(0, maxPercent, lerpPoint);
            _percentText.text = percent.ToString("P", _percentageFormat);
            _scoreText.text = _team.GetTotalScore().ToString();
            SetRisingBarPercent(percent);
            currentTime += Time.deltaTime;
            // Yielding false waits one frame, the same as null.
            yield return false;
            StartCoroutine(RiseScore(goalTime,
                currentTime,
                maxPercent,
                percent));
        }
    }

    public void FinishScoreCard(float time, int multiplier, bool instant = false)
    {
        SetRisingBarPercent(_team.GetPercent(false));
        
        // The points to bank are the percent in whole points times the multiplier, truncated. For
        // example, 0.456 × 100 × 2 = 91.2 gives 91. The bar is first set to the team percent.
        var teamPercent = (_team.GetPercent(false) * 100) * multiplier;
        var bankScore = (int)teamPercent;
        StartCoroutine(BankPoints(time, 0, bankScore, instant));
    }

    /// <summary>
    /// Over goalTime, the percent text falls from the team percent to 0 and the shown score climbs
    /// toward the total plus points. The team changes only at the end, through _team.BankPoints, so
    /// points only drives the displayed count.
    /// </summary>
    private IEnumerator BankPoints(float goalTime,
        float currentTime,
        int points,
        bool instant = false)
    {
        if (currentTime >= goalTime)
        {
            _team.BankPoints();

            _percentText.text = _team.GetPercent(false).ToString("P", _percentageFormat);
            _scoreText.text = _team.GetTotalScore().ToString();
            if (instant)
            {
                // With instant set, every active card asks the board to close, and only the first
                // call has an effect.
                DynamicScoreboard.Instance.HideScores();
            }
            yield return true;
        }
        else
        {
            var lerpPoint = Mathf.Clamp(currentTime / goalTime, 0, 1);

            _percentText.text = Mathf.Lerp(_team.GetPercent(false), 0, lerpPoint)
                .ToString("P", _percentageFormat);
            var scoreNum = (int)Mathf.Lerp(_team.GetTotalScore(),
                _team.GetTotalScore() + points, lerpPoint);
            _scoreText.text = scoreNum.ToString();

            currentTime += Time.deltaTime;
            yield return false;
            StartCoroutine(BankPoints(goalTime, currentTime, points, instant));
        }
    }
    #endregion

    //Set Image Fills according to percents
    private void SetRisingBarPercent(float height)
    {
        // Height becomes a share of maxPercent. With range (20,100) and percent 0.3 of 0.6, the
        // share 0.5 gives fill Lerp(0.2,1,0.5)=0.6 and Y Lerp(-80,0,0.5)=-40. Only the frame's
        // fill changes; all four layers move up together.
        height /= _team.maxPercent;
        //prepare variables
        var trueBarSize = Mathf.Lerp(_risingBarRange.x / _risingBarRange.y, 1, height);

        //set bar fills
        _percentFrame35.fillAmount = trueBarSize;

        //prepare vertical positions
        var posY = Mathf.Lerp(_risingBarRange.x - _risingBarRange.y, 0, height);
        //set vertical positions
        _risingBarBase31.rectTransform.LeanSetLocalPosY(posY);
        _risingBarColor32.rectTransform.LeanSetLocalPosY(posY);
        _risingBarOverlay33.rectTransform.LeanSetLocalPosY(posY);
        _percentFrame35.rectTransform.LeanSetLocalPosY(posY);
    }

    public float GetTeamPercent()
    {
        return _team.GetPercent(false);
    }

    public float GetTeamMaxPercent()
    {
        return _team.maxPercent;
    }
}
