/*
 * Holds one division's rules for placing games as plain fields behind get/set pairs, with a few
 * getters that derive their answer instead of returning the field. persist inserts the values as a
 * PLACEMENT_CONSTRAINTS row keyed by the division's ID, and load reads them back from the first
 * such row, so both need an open OLE DB connection and the division set. GameWeek checks
 * getIdealGamesPerWeek when admitting matchup sets.
 */
namespace leagueScheduler.classes.league.division {
    using System.Data.OleDb;
    public class PlacementConstraints {
        /// <summary>
        /// Owning division; getAvoidBackToBack, persist and load dereference it, so it must be
        /// non-null before any of them is called.
        /// </summary>
        private Division division;
        private int idealCnt;
        private int daysBetweenGames;
        private int numberOfInfractions;
        private int awayStreak;
        private int intraWeekday_Ideal;
        private int intraWeekend_Ideal;
        private int intraWeekday_Max;
        private int intraWeekend_Max;
        /// <summary>
        /// All four flags start false, so a fresh instance imposes no back-to-back, balancing or
        /// overflow rule until they are set or loaded.
        /// </summary>
        private bool avoidBackToBack = false;
        private bool forceBackToBack = false;
        private bool balanceIntraWeek = false;
        private bool canExceed = false;

        public PlacementConstraints(Division pDivision) {
            division = pDivision;
        }

        public void setIdealGamesPerWeek(int pCnt){
            idealCnt = pCnt;
        }
        public int getIdealGamesPerWeek(){
            // A zero count is treated as unset and replaced by 1, and the replacement is stored,
            // so later reads of the field also see 1.
            if (idealCnt == 0) setIdealGamesPerWeek(1);
            return idealCnt;
        }
        public int getMaxGamesPerWeek() {
            // Reads the field directly rather than through getIdealGamesPerWeek, so the zero-to-1
            // default applies only if that getter ran first. Example: ideal 3 with canExceed gives
            // 4, without it 3.
            if (getCanExceedIdealGPW()) return idealCnt + 1;
            return idealCnt;
        }
        public void setForceBackToBackGames(bool pForce) {
            forceBackToBack = pForce;
        }
        public bool getForceBackToBackGames() {
            return forceBackToBack;
        }
        public void setCanExceedIdealGPW(bool pAllow) {
            canExceed = pAllow;
        }
        public bool getCanExceedIdealGPW() {
            return canExceed;
        }
        public void setMinDaysBetweenGames(int pNumDays){
            daysBetweenGames = pNumDays;
        }
        public int getMinDaysBetweenGames(){
            return daysBetweenGames;
        }
        public void setMaxInfractions(int pMax){
            numberOfInfractions = pMax;
        }
        public int getMaxInfractions(){
            return numberOfInfractions;
        }
        public void setLongestAwayStreak(int pLongest) {
            awayStreak = pLongest;
        }
        public int getLongestAwayStreak() {
            return awayStreak;
        }
        public void setAvoidBackToBack(bool pAvoid) {
            avoidBackToBack = pAvoid;
        }
		public bool getAvoidBackToBack() {
			// Returns false for a division of two or fewer teams whatever the stored flag; with
			// three teams and the flag set it returns true.
			return ((division.getTeamCollection().Count > 2) && (avoidBackToBack));
		}
        public void setDoIntraweekBalance(bool pBalance) {
            balanceIntraWeek = pBalance;
        }
        public bool getDoIntraweekBalance() {
            return balanceIntraWeek;
        }
        public void setNumIntraWeekday_Ideal(int pNumGames){
            intraWeekday_Ideal = pNumGames;
        }
        public int getNumIntraWeekday_Ideal(){
            return intraWeekday_Ideal;
        }
        public void setNumIntraWeekend_Ideal(int pNumGames) {
            intraWeekend_Ideal = pNumGames;
        }
        public int getNumIntraWeekend_Ideal() {
            return intraWeekend_Ideal;
        }
        public void setNumIntraWeekday_Max(int pNumGames){
            intraWeekday_Max = pNumGames;
        }
        public int getNumIntraWeekday_Max(){
            return intraWeekday_Max;
        }
        public void setNumIntraWeekend_Max(int pNumGames) {
            intraWeekend_Max = pNumGames;
        }
        public int getNumIntraWeekend_Max() {
            return intraWeekend_Max;
        }
        public void persist(OleDbConnection pOleConnection){
            OleDbCommand command = new OleDbCommand();
            command.Connection = pOleConnection;
            command.CommandText = "INSERT INTO PLACEMENT_CONSTRAINTS (DivisionID,IdealCnt,DaysBetweenGames,";
            command.CommandText += "NumberOfInfractions,AwayStreak,IntraWeekday_Ideal,IntraWeekend_Ideal,";
            command.CommandText += "IntraWeekday_Max,IntraWeekend_Max,AvoidBackToBack,ForceBackToBack,";
            command.CommandText += "BalanceIntraWeek,CanExceed)";
            // Values are concatenated into the SQL text, and the booleans become True or False
            // through ToString. Each call inserts a new row rather than updating an existing one.
            command.CommandText += " VALUES (" + division.getID() + "," + idealCnt + "," + daysBetweenGames + ",";
            command.CommandText += numberOfInfractions + "," + awayStreak + "," + intraWeekday_Ideal + "," + intraWeekend_Ideal + ",";
            command.CommandText += intraWeekday_Max + "," + intraWeekend_Max + "," + avoidBackToBack + "," + forceBackToBack + ",";
            command.CommandText += balanceIntraWeek + "," + canExceed + ")";
            command.ExecuteNonQuery();
            command.Dispose();
        }
        public void load(OleDbConnection pOleConnection){
            OleDbCommand command = new OleDbCommand();
            command.Connection = pOleConnection;
            // Only the first row for the division is read; if none exists, every field keeps its
            // current value.
            command.CommandText = "SELECT * FROM PLACEMENT_CONSTRAINTS WHERE DivisionID=" + division.getID();
            OleDbDataReader reader = command.ExecuteReader();
            if (reader.Read()){
                // The direct casts need the columns to hold non-null integers and booleans; a
                // DBNull value would throw InvalidCastException.
                idealCnt = (int)reader["IdealCnt"];
                daysBetweenGames = (int)reader["DaysBetweenGames"];
                numberOfInfractions = (int)reader["NumberOfInfractions"];
                awayStreak = (int)reader["AwayStreak"];
                intraWeekday_Ideal = (int)reader["IntraWeekday_Ideal"];
                intraWeekend_Ideal = (int)reader["IntraWeekend_Ideal"];
                intraWeekday_Max = (int)reader["IntraWeekday_Max"];
                intraWeekend_Max = (int)reader["IntraWeekend_Max"];
                avoidBackToBack = (bool)reader["AvoidBackToBack"];
                forceBackToBack = (bool)reader["ForceBackToBack"];
                balanceIntraWeek = (bool)reader["BalanceIntraWeek"];
                canExceed = (bool)reader["CanExceed"];
            }
            reader.Close();
            command.Dispose();
        }
    }
}
