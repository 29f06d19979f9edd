/*
 * The stage and config sheets that Config reads, numbered as their entries in WWWData.eSpreadSheetList.
 */
public enum WWW_TYPE
{
	WWW_TYPE_CONFIG = (int)WWWData.eSpreadSheetList.Config,
	WWW_TYPE_STAGE = (int)WWWData.eSpreadSheetList.Stage,
	WWW_TYPE_WAVE = (int)WWWData.eSpreadSheetList.Wave,
	WWW_TYPE_NEW_TOWER_STAGE = (int)WWWData.eSpreadSheetList.NewTowerStage,
}
