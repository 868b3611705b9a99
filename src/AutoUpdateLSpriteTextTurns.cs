/*
 * On start, shows the localized turns text whose key embeds consecutive days played plus three.
 */
using UnityEngine;

public class AutoUpdateLSpriteTextTurns : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        string localizationKey = "dailygive_" + (DailyGiveService.consecutiveDaysPlayedClamped + 3) + "turns";
        GetComponent<LSpriteText>().ChangeLocalizedText(localizationKey);
    }
}
