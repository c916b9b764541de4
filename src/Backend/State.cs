/*
 * Lists editor screen states with explicit integer values from 0 to 17, so each member's number
 * stays fixed.
 */
namespace Backend
{
	public enum State {Default = 0, Importing = 1, QuestionPanel = 2, TeamPanel = 3, RingInPanel = 4, TimerPanel = 5, VisualsPanel = 6, ConfirmPlay = 7, ConfirmSave = 8, ConfirmExit = 9, ColorPicker = 10, SlideDetailPanel = 11, PreImport = 12, Tutorial = 13, PlayOptions = 14, PreImportExit = 15, ThemePicker = 16, ShowQRCode = 17}
}
