/*
 * Holds one bot's settings as plain get/set properties: console and display names, a model line, a
 * hitscan tint, aim values and a priority per weapon. It renders them as the text lines of an
 * entityDef block that inherits bot_sabot. No setter checks its value, and toString1 reads the
 * fields when it is called. Unset strings print as empty, and unset numbers print as 0.
 */
namespace quake4setup01
{
    public class Bot
    {
        /// <summary>
        /// Appended after "bot_sabot_" to build the entity name, so "grunt" gives the header line
        /// "entityDef bot_sabot_grunt {".
        /// </summary>
        private string botConsoleName;

        public string BotConsoleName
        {
            get { return botConsoleName; }
            set { botConsoleName = value; }
        }
        private string botIngameName;

        /// <summary>
        /// Written out as a whole line on its own, with no key, quotes or tabs added, so it must
        /// already hold complete definition text.
        /// </summary>
        private string botModelName;

        public string BotModelName
        {
            get { return botModelName; }
            set { botModelName = value; }
        }
        /// <summary>
        /// Written under the ui_hitscanTint key.
        /// </summary>
        private string botRailColor;

        public string BotRailColor
        {
            get { return botRailColor; }
            set { botRailColor = value; }
        }
        /// <summary>
        /// Each priority is written as a quoted integer under its priority_weapon_* key, with no
        /// range check.
        /// </summary>
        private int botGauntletPriority;
        private int botMachineGunPriority;
        private int botRailGunPriority;
        private int botRocketLauncherPriority;
        private int botShotGunPriority;
        private int botHyperBlasterPriority;
        private int botGrenadeLauncherPriority;
        private int botNailGunPriority;
        private int botLightningGunPriority;
        private int botDMGPriority;

        private int aimAccuracy;

        public int AimAccuracy
        {
            get { return aimAccuracy; }
            set { aimAccuracy = value; }
        }
        /// <summary>
        /// Turned into text by string concatenation, which uses the current culture, so 0.5 may
        /// print as "0,5" on a comma-decimal system.
        /// </summary>
        private float aimRate;

        public float AimRate
        {
            get { return aimRate; }
            set { aimRate = value; }
        }

        public int BotDMGPriority
        {
            get { return botDMGPriority; }
            set { botDMGPriority = value; }
        }

        public int BotGauntletPriority
        {
            get { return botGauntletPriority; }
            set { botGauntletPriority = value; }
        }

        public int BotGrenadeLauncherPriority
        {
            get { return botGrenadeLauncherPriority; }
            set { botGrenadeLauncherPriority = value; }
        }

        public int BotHyperBlasterPriority
        {
            get { return botHyperBlasterPriority; }
            set { botHyperBlasterPriority = value; }
        }

        public int BotLightningGunPriority
        {
            get { return botLightningGunPriority; }
            set { botLightningGunPriority = value; }
        }

        public int BotMachineGunPriority
        {
            get { return botMachineGunPriority; }
            set { botMachineGunPriority = value; }
        }

        public int BotNailGunPriority
        {
            get { return botNailGunPriority; }
            set { botNailGunPriority = value; }
        }
        public string BotIngameName
        {
            get { return botIngameName; }
            set { botIngameName = value; }
        }

        public int BotRailGunPriority
        {
            get { return botRailGunPriority; }
            set { botRailGunPriority = value; }
        }

        public int BotRocketLauncherPriority
        {
            get { return botRocketLauncherPriority; }
            set { botRocketLauncherPriority = value; }
        }

        public int BotShotGunPriority
        {
            get { return botShotGunPriority; }
            set { botShotGunPriority = value; }
        }

        /// <summary>
        /// Returns one array element per output line, and no element contains a newline, so the
        /// caller must join or write the elements line by line. The order is fixed: header,
        /// inherit, ui_name, the model line, a spacer, ten weapon priorities, a spacer, aim
        /// accuracy, aim rate, tint and the closing brace.
        /// </summary>
        public string[] toString1()
        {

            // Each value is wrapped in escaped quotes after its quoted key, and tab runs align the
            // values in a column. The " " elements produce spacer lines that hold a single space.
            return new string[] { "entityDef bot_sabot_" + botConsoleName + " {",
            "\t\"inherit\"\t\t\t\t\t\t\t\t\t\t\"bot_sabot\"",
            "\t\"ui_name\"\t\t\t\t\t\t\t\t\t\t\"" + botIngameName + "\"",
            botModelName," ",
            "\t\"priority_weapon_gauntlet\"\t\t\t\t\t\t\"" + botGauntletPriority + "\"",
            "\t\"priority_weapon_machinegun\"\t\t\t\t\t\"" + botMachineGunPriority + "\"",
            "\t\"priority_weapon_shotgun\"\t\t\t\t\t\t\"" + botShotGunPriority + "\"",
            "\t\"priority_weapon_hyperblaster\"\t\t\t\t\t\"" + botHyperBlasterPriority + "\"",
            "\t\"priority_weapon_grenadelauncher\"\t\t\t\t\"" + botGrenadeLauncherPriority + "\"",
            "\t\"priority_weapon_nailgun\"\t\t\t\t\t\t\"" + botNailGunPriority + "\"",
            "\t\"priority_weapon_lightninggun\"\t\t\t\t\t\"" + botLightningGunPriority + "\"",
            "\t\"priority_weapon_railgun\"\t\t\t\t\t\t\"" + botRailGunPriority + "\"",
            "\t\"priority_weapon_rocketlauncher\"\t\t\t\t\"" + botRocketLauncherPriority + "\"",
            "\t\"priority_weapon_dmg\"\t\t\t\t\t\t\t\"" + botDMGPriority + "\"",
            " ",
            "\t\"aim_accuracy\"\t\t\t\t\t\t\t\t\t\"" + aimAccuracy + "\"",
            "\t\"aim_rate\"\t\t\t\t\t\t\t\t\t\t\"" + aimRate + "\"",
            "\t\"ui_hitscanTint\"\t\t\t\t\t\t\t\t\t\"" + BotRailColor + "\"",
            "}"};
        }
    }
}
