/*
 * Keeps an XP bar in step with the game manager's player: setup reads the cap and current XP, sets
 * the fill and ghost colors, and subscribes to the static GainedXp event. Each new value animates
 * the label and the main fill at once, then animates the ghost fill over the same range.
 */
namespace ZenleVia
{
    using UnityEngine;

    public class XPResourceBarUI : ResourceBarUI
    {
        [SerializeField]
        private Color fillColor = Color.blue;
        private PlayerCharacter player = null;

        private void Start()
        {
            this.Setup();
        }

        protected override void Setup()
        {
            this.player = GameManager.Instance.Player;
            this.resourceValueMax = this.player.XpCap;

            this.SetResourceValue(this.player.CurrentXp);

            // Blending 30% toward black gives the ghost fill a darker shade of the main color.
            this.fillColorGhost = Color.Lerp(this.fillColor, Color.black, 0.3f);

            this.SetColor(this.fillColor, this.fillColorGhost);

            PlayerCharacter.GainedXp += this.UpdateResourceBar;
        }

        private void OnDestroy()
        {
            // The event is static, so without this unsubscribe it would keep calling a destroyed
            // bar.
            PlayerCharacter.GainedXp -= this.UpdateResourceBar;
        }

        protected override async void SetResourceValue(float newValue)
        {
            // The cap is reread so the label and the fill use the player's current cap.
            this.resourceValueMax = this.player.XpCap;

            var oldValue = this.resourceValueCurrent;
            this.resourceValueCurrent = newValue;
            var oldFill = this.resourceBarFill.fillAmount;
            float newFill = this.CalculateFillAmount();

            InterpolationUtilities.LerpFloatAsync(oldValue, this.resourceValueCurrent, this.barLerpSpeed, (lerpedValue) =>
            {
                this.resourceBarText.text = $"Level: {player.Level} | XP: {Mathf.Round(lerpedValue)} / {Mathf.Round(player.XpCap)}";
            }, cancellationToken);

            await InterpolationUtilities.LerpFloatAsync(oldFill, newFill, this.barLerpSpeed, (value) =>
            {
                this.resourceBarFill.fillAmount = value;
            }, cancellationToken);

            await InterpolationUtilities.LerpFloatAsync(oldFill, newFill, this.barLerpSpeedGhost, (value) =>
            {
                this.resourceBarFillGhost.fillAmount = value;
            }, cancellationToken);
        }
    }
}
