/*
 * The Categories enums: the theme's sprite slots in the order of its numbered images (image 01 is
 * the theme's thumbnail), the timers of GeneralGameData.Timers, and the ring-in states of the older
 * board.
 */
public enum JeoThemeGameSpriteValues
{
    background, headerImage = 2, headerTextColor, headerTextPosition, valueImage, valueTextColor, wagerBackground,
    finalBorder, finalImage, answerTimerBase, ringInTimerBase, wagerBox, backgroundDropShadow, timerNumberColor,
    wagerNumberColor, playerNameTextColor, playerNameTextPosition, playerScoreTextPosition, wagerFlagDotPosition,
    playerBorder, playerGlow, playerScoreBackground, playerScoreForeground, playerTeamNamePlate, playerNamePlate,
    updateTimerTextPosition, wagerNumberTextPosition, finalCategoryTextPosition, finalCategoryTextColor,
    zoomedCategoryBackground, testRingInBackground, teamLogoBase, teamLogoColors
}

public enum JeoTimers
{
    read,
    ringIn,
    answer,
    bonus,
    final
}

public enum TeamRingInStates
{
    notRungIn,
    ringInButWaiting,
    answered
}
