// What a request asks of the web server; carried by the request for logging.
public enum WebserverAction
{
	RequestGameNews,
	RequestGameStages,
	RequestGameStatsUpload,
	RequestGetGhost,
	RequestGetRun,
	RequestHighscores,
	RequestIAPProducts,
	RequestLocaUpdate,
	RequestRewardProbabilities,
	RequestScoreIndicators,
	RequestSubmitGhost,
	RequestSubmitRun,
	RequestSubmitScore
}
