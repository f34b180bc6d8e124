/*
 * Resets a model's calculation results through the calculation engine, deletes its calculated
 * flows and records a timestamped log of the reset. Reset first copies the existing log lines,
 * then collects the engine's log messages through an event while it resets. It then stores the
 * merged log and writes the changed result collection back.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.Core.Patterns.CQRS.Command;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.Engine;
using Vellalia.eSankey.Calculation.Engine.LogAndErrorService;
using Vellalia.eSankey.Calculation.Engine.ResultService;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	/// <summary>
	/// Resets the calculation results of a model. 
	/// </summary>
	[IoC]
	public class ResetCalculation : IResetCalculation
	{
		private readonly ILogAndErrrorService m_LogAndErrorService;
		private readonly IResultService m_ResultService;
		private readonly IFlowRepository m_FlowRepository;

		public ResetCalculation(IFlowRepository flowRepository, ILogAndErrrorService logAndErrrorService,
			IResultService resultService)
		{
			if (logAndErrrorService == null)
			{
				throw new ArgumentException("logAndErrrorService");
			}

			if (resultService == null)
			{
				throw new ArgumentException("resultService");
			}

			if (flowRepository == null)
			{
				throw new ArgumentNullException("flowRepository");
			}

			m_LogAndErrorService = logAndErrrorService;
			m_ResultService = resultService;
			m_FlowRepository = flowRepository;
		}

		public bool Reset(ModelId modelId)
		{
			var currentTime = DateTime.MinValue;
			var calcMain = new CalcMain();
			var resultCollection = m_ResultService.GetResults(modelId);
			var logs = new List<string>();

			foreach (var log in m_LogAndErrorService.GetLog(modelId))
			{
				logs.Add(log);
			}

			// A Clear command drops every line collected so far, including the copied existing
			// ones. Every other message is prefixed with a timestamp from
			// PerformCalculation.GetTimeStamp, which receives currentTime by reference.
			calcMain.Logging += (sender, args) =>
			{
				if (args.Command == LogCommand.Clear)
				{
					logs.Clear();
					return;
				}

				var message = args.Message;
				// currentTime starts at DateTime.MinValue, so the first message, and any empty
				// message, sets it to the current time before stamping.
				if ((currentTime == DateTime.MinValue) || (message.Length < 1))
				{
					currentTime = DateTime.Now;
				}
				var timeStamp = PerformCalculation.GetTimeStamp(message, ref currentTime);
				logs.Add(timeStamp + message);
			};

			var startTime = DateTime.Now;
			calcMain.ResetCalculation(resultCollection);
			string messageToAppendToLog;
			// Measures the reset from startTime and returns the closing timestamp and text, which
			// are added to the log after the flows are deleted.
			var timeStampFinal = PerformCalculation.GetDuration(startTime, logs, ref currentTime, out messageToAppendToLog);
			m_FlowRepository.DeleteCalculatedFlows(modelId);

			logs.Add(timeStampFinal + messageToAppendToLog);
 
			m_LogAndErrorService.AddLog(modelId, logs.ToArray());
			m_ResultService.UpdateResults(modelId, resultCollection);

			// Always returns true; failures surface only as exceptions.
			return true;
		}
	}
}
