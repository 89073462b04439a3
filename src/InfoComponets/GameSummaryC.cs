using System.Collections.Generic;
using GameUtil;

namespace InfoComponets
{
    /// <summary>
    /// One ticket of the sale report; stockzPoint is the ticket's commission.
    /// </summary>
    public class GameSummaryC
    {
        public string gameName;
        public string deviceType;
        public string gameID;
        public int playedChips;
        public int winChips;
        public bool claimed;
        public int ticketId;
        public List<Bets> inBets;
        public List<Bets> outBets;
        public List<Bets> colBets;
        public string luckyNo;
        public int powerSpinValue;
        public string drawTime;
        public string ticketTime;
        public bool cancelled;
        public double stockzPoint;

        public GameSummaryC(string gameName, string deviceType, string gameID, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> inBets, List<Bets> outBets, List<Bets> colBets, string luckyNo, int powerSpinValue, string drawTime, string ticketTime, bool cancelled, double stockzPoint)
        {
            this.gameName = gameName;
            this.deviceType = deviceType;
            this.gameID = gameID;
            this.playedChips = playedChips;
            this.winChips = winChips;
            this.claimed = claimed;
            this.ticketId = ticketId;
            this.inBets = inBets;
            this.outBets = outBets;
            this.colBets = colBets;
            this.luckyNo = luckyNo;
            this.powerSpinValue = powerSpinValue;
            this.drawTime = drawTime;
            this.ticketTime = ticketTime;
            this.cancelled = cancelled;
            this.stockzPoint = stockzPoint;
        }
    }
}
