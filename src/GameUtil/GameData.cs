using System.Collections.Generic;

namespace GameUtil
{
    /// <summary>
    /// One ticket of this session or one row of the server's game history.
    /// </summary>
    public class GameHistory
    {
        public string gameId;
        public int playedChips;
        public double winChips;
        public string luckyNo;
        public int bonusSpinVal;
        public double startChip;
        public double endChip;
        public int ticketId;
        public string ticketTime;
        public string DrawTime;
        public List<Bets> BetS;
        public List<Bets> BetD;
        public List<Bets> BetT;
        public List<GroupBets> GroupBs;

        /// <summary>
        /// A ticket saved in this session, with its seats split into single, double, triple and
        /// group bets.
        /// </summary>
        public GameHistory(string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT, string luckyNo, int bonusSpinVal, string drawTime, string ticketTime, bool cancelled, int commission, List<GroupBets> groupBs, bool deletable, int startChip, int endChip)
        {
            this.gameId = gameId;
            this.playedChips = playedChips;
            this.winChips = winChips;
            this.ticketId = ticketId;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            this.luckyNo = luckyNo;
            this.bonusSpinVal = bonusSpinVal;
            DrawTime = drawTime;
            this.ticketTime = ticketTime;
            GroupBs = groupBs;
            this.startChip = startChip;
            this.endChip = endChip;
        }

        /// <summary>
        /// A row of the server's game history.
        /// </summary>
        public GameHistory(int playedChips, double winChips, string gameId, int bonusSpinVal, string luckyNo, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupBs, double startChip = 0, double endChip = 0, string ticketTime = "", string drawTime = "")
        {
            this.playedChips = playedChips;
            this.winChips = winChips;
            this.gameId = gameId;
            this.bonusSpinVal = bonusSpinVal;
            this.luckyNo = luckyNo;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupBs;
            this.startChip = startChip;
            this.endChip = endChip;
            this.ticketTime = ticketTime;
            DrawTime = drawTime;
        }
    }

    public class Bets
    {
        public string seatNo;
        public int chips;
        public double prize;

        public Bets(string seatNo, int chips, double prize)
        {
            this.seatNo = seatNo;
            this.chips = chips;
            this.prize = prize;
        }
    }

    public class GroupBets
    {
        public string group;
        public string seatNo;
        public int chips;
        public double prize;

        public GroupBets(string group, string seatNo, int chips, double prize)
        {
            this.group = group;
            this.seatNo = seatNo;
            this.chips = chips;
            this.prize = prize;
        }
    }

    /// <summary>
    /// One past result: the lucky number, its power spin value (1 for none) and its draw time.
    /// </summary>
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;

        public SpinHistory(string luckyNo, int bonusSpin, string drawTime)
        {
            this.luckyNo = luckyNo;
            this.bonusSpin = bonusSpin;
            this.drawTime = drawTime;
        }
    }

    /// <summary>
    /// A bet of the running round as init reports it: seats of a group, or one seat, and chips.
    /// </summary>
    public class BetDetails
    {
        public string grpId;
        public string seats;
        public int chips;

        public BetDetails(string grpId, string seats, int chips)
        {
            this.grpId = grpId;
            this.seats = seats;
            this.chips = chips;
        }
    }

    /// <summary>
    /// The player's bets of the running round, as init gives them.
    /// </summary>
    public class PreviousSpinDetails
    {
        public List<BetDetails> bets;

        public PreviousSpinDetails(bool claimed, int unClaimedChips, List<BetDetails> bets, long gameId, long lastGameId)
        {
            this.bets = bets;
        }
    }

    /// <summary>
    /// The win of a spin split by bet kind; kinds a game lacks stay 0.
    /// </summary>
    public class TotalWinAmount
    {
        public int singleWin;
        public int doubleWin;
        public int tripleWin;
        public int andarWin;
        public int baharWin;
    }

    /// <summary>
    /// The next round as the reset reply gives it.
    /// </summary>
    public class ResetData
    {
        public string spinNo;
        public int secs;
        public string nextSpin;
        public string cardData;

        public ResetData(string spinNo, int secs, string spinID, string nextSpin, string cardData)
        {
            this.spinNo = spinNo;
            this.secs = secs;
            this.nextSpin = nextSpin;
            this.cardData = cardData;
        }
    }

    /// <summary>
    /// One row of the results page. A power spin is shown after the result ("17 2X"); the tag "N"
    /// of a normal spin is not shown.
    /// </summary>
    public class ResultHistory
    {
        public string date;
        public string result;

        public ResultHistory(string drawTime, string luckyNo, string bonusTag)
        {
            date = drawTime;
            result = bonusTag == "N" ? luckyNo : luckyNo + " " + bonusTag;
        }
    }
}
