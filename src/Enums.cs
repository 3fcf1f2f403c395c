/// <summary>
/// Shared enums whose order matters where values are stored as ints or used as indexes: UPGRADE
/// indexes the price shares, and UPGRADE_STATE is saved as one digit per tier.
/// </summary>
public enum RaceType { TIER, QUICK_RACE }

public enum RaceLength { RACE_1_4, RACE_1_2 }

public enum ColorType { GLOSSY, SATIN, NEON, POLARIZED }

public enum UPGRADE { ENGINE, GEARBOX, NITRO, TYRES, WEIGHT }

public enum UPGRADE_STATE { LOCKED, BUY, OWNED, EQUIPPED }

public enum STAT { POWER, SHIFTING, GRIP, WEIGHT }

public enum QUALITY { LOW, HIGH }

public enum CASE_TYPE { UPPER_FIRST, UPPER, LOWER }

public enum Difficulty { EASY, MEDIUM, HARD }

public enum Drive { RWD, FWD, AWD }
