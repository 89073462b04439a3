/*
 * Holds a ticket's played and won chip counts, its claimed and cancelled flags and its stockzPoint
 * in public fields that the constructor fills.
 */
using System.Collections.Generic;
using GameUtil;

namespace InfoComponets
{
    /// <summary>
    /// One ticket of the sale report; stockzPoint is the ticket's commission.
    /// </summary>
    public class GameSummaryC
    {
        public int playedChips;
        public int winChips;
        public bool claimed;
        public bool cancelled;
        public double stockzPoint;

        public GameSummaryC(string gameName, string deviceType, string gameID, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> inBets, List<Bets> outBets, List<Bets> colBets, string luckyNo, int powerSpinValue, string drawTime, string ticketTime, bool cancelled, double stockzPoint)
        {
            // Values are copied without checks, so negative counts, or a ticket that is both
            // claimed and cancelled, are kept as given.
            this.playedChips = playedChips;
            this.winChips = winChips;
            this.claimed = claimed;
            this.cancelled = cancelled;
            this.stockzPoint = stockzPoint;
        }
    }
}
