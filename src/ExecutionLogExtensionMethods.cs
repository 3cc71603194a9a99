/*
 * Fills the display fields of an execution log entry: a local-time stamp, an event heading and an
 * info text. FillViewData is the only public entry point. It resolves the step through the
 * session's protocol, and GetEventText with GetText then picks localized labels around the step or
 * session name. GetInfoText sends the raw message to a parser chosen by message type. For warnings
 * and errors it converts the text to a numeric code and asks the instrument capability for the
 * message. Any exception while building the info text makes the entry show its raw message
 * instead.
 */
namespace Brimerel.MIP.Platform.Domain
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Text;
    using System.Globalization;

    public static class ExecutionLogExtensionMethods
    {
        public static void FillViewData(this ExecutionLog log, Session session, IInsturmentCapability capability)
        {
            // An empty StepId means the entry belongs to no step, so no lookup is made and the
            // heading gets an empty step name.
            var step = log.StepId != Guid.Empty ? session.Protocol.GetStep(log.StepId) : null;
            // The "G" format gives the current culture's short date and long time. ToLocalTime
            // treats an Unspecified kind as UTC.
            log.TimeStamp = string.Format(CultureInfo.CurrentCulture, "{0:G}", log.EntryTime.ToLocalTime());
            // MessageType and Severity are stored as integers on the log and cast here. Values
            // outside the enums reach the default branches of the switches.
            log.Event = GetEventText((MessageType)log.MessageType, step == null ? string.Empty : step.Name, session.Name, (Severity)log.Severity);

            // Parsing throws on missing fields or non-numeric text, and the catch falls back to
            // the unformatted message.
            try
            {
                log.Info = GetInfoText((MessageType)log.MessageType, log.Message, (Severity)log.Severity, session.PlateLayout.IsCuvetteLayout(), capability);
            }
            catch (Exception)
            {
                log.Info = log.Message;
            }
        }

        /// <summary>
        /// Step and session events become "label name suffix". For example, a StepStart for step
        /// "Read" gives the step label, "Read" and the started label, separated by spaces.
        /// </summary>
        private static string GetEventText(MessageType messageType, string stepName = "", string sessionName = "", Severity severity = Severity.Info)
        {
            StringBuilder sb = new StringBuilder();
            switch (messageType)
            {
                case MessageType.StepStart:
                case MessageType.StepEnd:
                case MessageType.StepError:
                    // A step error without a step name is reported by its severity label alone. A
                    // severity outside these three cases goes on to the general step format with
                    // the ----- placeholder.
                    if (string.IsNullOrEmpty(stepName) && messageType == MessageType.StepError)
                    {
                        switch (severity)
                        {
                            case Severity.Info: return Resources.Platform_Domain.RunLogInfo;
                            case Severity.Warning: return Resources.Platform_Domain.RunLogWarning;
                            case Severity.Error: return Resources.Platform_Domain.RunLogError;
                        }
                    }

                    sb.Append(GetText(messageType, true));
                    sb.Append(" ");
                    sb.Append(!string.IsNullOrEmpty(stepName) ? stepName : "-----");
                    sb.Append(" ");
                    sb.Append(GetText(messageType, false, severity)); break;

                case MessageType.SessionStart:
                case MessageType.SessionEnd:
                case MessageType.SessionAborted:
                    sb.Append(GetText(messageType, true));
                    sb.Append(" ");
                    sb.Append(!string.IsNullOrEmpty(sessionName) ? sessionName : "-----");
                    sb.Append(" ");
                    sb.Append(GetText(messageType, false)); break;
                case MessageType.AbortedAndRecoveredBySkanIt:
                    sb.Append(Resources.Platform_Domain.RunLogMsgAbortedAndRecoveredBySkanIt);break;
                case MessageType.AbortedByInstrument:
                    sb.Append(Resources.Platform_Domain.RunLogMsgAbortedByInstrument); break;
                case MessageType.AbortedByUser:
                    sb.Append(Resources.Platform_Domain.RunLogMsgAbortedByUser); break;
                // GetText returns the same user-action label whatever preText is, so passing false
                // here still yields it.
                case MessageType.UserAction:
                    sb.Append(GetText(messageType, false)); break;
                case MessageType.Imported:
                    sb.Append(Resources.Platform_Domain.RunLogMsgImported); break;
                // For every type that reaches here, GetText returns at most one non-empty part, so
                // no separator is needed; Temperature, for example, yields just its label.
                default:
                    sb.Append(GetText(messageType, true, severity));
                    sb.Append(GetText(messageType, false, severity)); break;
            }

            return sb.ToString();
        }

        private static string GetInfoText(MessageType messageType, string message, Severity severity, bool isCuvette, IInsturmentCapability capability)
        {
            // Only leading and trailing line breaks are trimmed. Inner spaces stay, which matters
            // because the parsers split on single spaces.
            string info = string.IsNullOrEmpty(message) ? string.Empty : message.Trim(new char[] { '\n', '\r' });

            switch (messageType)
            {
                // Temperature returns at once, so a non-zero severity adds the out-of-range note
                // rather than leading to an error-code lookup.
                case MessageType.Temperature:
                    return ParseTemperature(info, severity > 0, isCuvette);
                case MessageType.IterationChanged:
                case MessageType.BlockChanged:
                    info = ParseIterationMessage(info);
                    break;
                case MessageType.Calibrate:
                    info = ParseCalibrate(info);
                    break;
                case MessageType.GasAtmosphere:
                    info = ParseGas(info);
                    break;
            }

            // Severity above zero means the info text must be a plain integer. Any other text,
            // including an empty string, throws FormatException, which FillViewData catches.
            if (severity > 0)
            {
                int errorcode = Convert.ToInt32(info);
                // The error and warning flags come from severity, so for these two levels exactly
                // one of them is true.
                info = capability.GetErrorMessage(errorcode, severity == Severity.Error, severity == Severity.Warning, true);
            }

            return info;
        }

        /// <summary>
        /// With preText true this returns the part shown before the name, otherwise the part after
        /// it. StepError has a suffix only at Error severity. Alert uses the warning text at
        /// Warning severity and the error text at every other severity.
        /// </summary>
        private static string GetText(MessageType type, bool preText, Severity severity = Severity.Info)
        {
            switch (type)
            {
                case MessageType.StepStart:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeStep : Resources.Platform_Domain.RunLogMsgTypeStarted;
                case MessageType.StepEnd:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeStep : Resources.Platform_Domain.RunLogMsgTypeEnded;
                case MessageType.StepError:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeStep : (severity == Severity.Error) ? Resources.Platform_Domain.RunLogMsgTypeError : string.Empty;
                case MessageType.SessionStart:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeSession : Resources.Platform_Domain.RunLogMsgTypeStarted;
                case MessageType.SessionEnd:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeSession : Resources.Platform_Domain.RunLogMsgTypeEnded;
                case MessageType.SessionAborted:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeSession : Resources.Platform_Domain.RunLogMsgTypeSessionAborted;
                case MessageType.Temperature:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeTemperature : string.Empty;
                case MessageType.GasAtmosphere:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeGasAtmosphere : string.Empty;
                case MessageType.Calibrate:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeCalibration : string.Empty;
                case MessageType.DMEDispensingEnd:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeDMEDispensingEnd : string.Empty;
                case MessageType.DMEDispensingStart:
                    return preText ? Resources.Platform_Domain.RunLogMsgTypeDMEDispensingStart : string.Empty;
                case MessageType.IterationChanged:
                    return preText ? string.Empty : Resources.Platform_Domain.RunLogMsgTypeIterationChanged;
                case MessageType.BlockChanged:
                    return preText ? string.Empty : Resources.Platform_Domain.RunLogMsgTypeBlockChanged;
                case MessageType.Alert:
                    if (severity == Severity.Warning)
                    {
                        return preText ? string.Empty : Resources.Platform_Domain.RunLogMsgInstrumentWarning;
                    }
                    else
                    {
                        return preText ? string.Empty : Resources.Platform_Domain.RunLogMsgInstrumentError;
                    }
                case MessageType.UserAction:
                    return Resources.Platform_Domain.RunLogMsgTypeUserAction;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Expects at least three space-separated fields, the third being a numeric measure method.
        /// For example, "a b 3" becomes the localized technology group of method 3 followed by "a
        /// b". Fewer fields throw inside the try, and both that and a non-numeric third field
        /// return the input unchanged.
        /// </summary>
        private static string ParseCalibrate(string msg)
        {
            try
            {
                var fields = msg.Split(' ');
                string methodString = fields[2];
                string firstField = fields[0];
                string secondField = fields[1];

                int methodNumber = 0;
                if (int.TryParse(methodString, out methodNumber))
                {
                    var method = (MeasureMethod)methodNumber;
                    // The method is first mapped to its broad technology group. A method with no
                    // group localizes to empty text, which leaves a leading space.
                    return string.Format("{0} {1} {2}", LocalizeMeasurementSuperTechnologyType(ExtensionMethods.GetSuperType(method)), firstField, secondField);
                }

                return msg;
            }
            catch (Exception)
            {
            }

            return msg;
        }

        /// <summary>
        /// Groups not listed fall back to the enum name, so they still display as something.
        /// </summary>
        private static string LocalizeMeasurementSuperTechnologyType(MeasurementSuperTechnologyType type)
        {
            switch (type)
            {
                case MeasurementSuperTechnologyType.None:
                    return string.Empty;
                case MeasurementSuperTechnologyType.Photometric:
                    return Resources.Platform_Domain.SuperTechnologyPhotometric;
                case MeasurementSuperTechnologyType.Fluorometric:
                    return Resources.Platform_Domain.SuperTechnologyFluorometric;
                case MeasurementSuperTechnologyType.FluoroPolarization:
                    return Resources.Platform_Domain.SuperTechnologyFP;
                case MeasurementSuperTechnologyType.TRF:
                    return Resources.Platform_Domain.SuperTechnologyTRF;
                case MeasurementSuperTechnologyType.Lumino:
                    return Resources.Platform_Domain.SuperTechnologyLuminometric;
                case MeasurementSuperTechnologyType.Alpha:
                    return Resources.Platform_Domain.SuperTechnologyAlpha;
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Expects two space-separated fields, oxygen then carbon dioxide, each an
        /// invariant-culture number or "-" for no value. For example, "5.5 -" gives 5.5% for oxygen
        /// and N/A for carbon dioxide, with numbers shown to one decimal in the current culture.
        /// Missing or malformed fields return the input unchanged.
        /// </summary>
        private static string ParseGas(string msg)
        {
            try
            {
                var fields = msg.Split(' ');
                string oxygenString = fields[0];
                string carbonDioxideString = fields[1];
                string oxygenText = string.Empty, carbonDioxideText = string.Empty;

                if (oxygenString == "-")
                {
                    oxygenText = "N/A";
                }
                else
                {
                    double oxygen = Convert.ToDouble(oxygenString, CultureInfo.InvariantCulture);
                    oxygenText = string.Format("{0:N1}%", oxygen);
                }

                if (carbonDioxideString == "-")
                {
                    carbonDioxideText = "N/A";
                }
                else
                {
                    double carbonDioxide = Convert.ToDouble(carbonDioxideString, CultureInfo.InvariantCulture);
                    carbonDioxideText = string.Format("{0:N1}%", carbonDioxide);
                }

                return string.Format("O₂: {0}, CO₂ {1}", oxygenText, carbonDioxideText);
            }
            catch (Exception)
            {
            }

            return msg;
        }

        /// <summary>
        /// Cuvette layouts carry the value in the second field and plates in the first. For
        /// example, a plate message whose first field is 37.04 gives "37.0°C". There is no catch
        /// here, so bad input goes to FillViewData's handler.
        /// </summary>
        private static string ParseTemperature(string msg, bool isWarning, bool isCuvette)
        {
            string[] fields = msg.Split(' ');
            string temperatureString = string.Empty;

            if (isCuvette)
            {
                temperatureString = fields.Skip(1).First();
            }
            else
            {
                temperatureString = fields.First();
            }

            double temperature = Convert.ToDouble(temperatureString, CultureInfo.InvariantCulture);

            msg = temperature.ToString("N1") + "°C";
            // The caller passes true for any non-zero severity, so errors also get the
            // out-of-range note.
            if (isWarning)
            {
                msg = string.Format("{0} ({1})", msg, Resources.Platform_Domain.RunlogData_SensorOutOfRange);
            }
            return msg;
        }

        /// <summary>
        /// Takes the second field as the current count and the fourth as the total or the remaining
        /// time. It then fills one of three localized format strings, with these as {0} and {1}.
        /// </summary>
        private static string ParseIterationMessage(string msg)
        {
            string[] fields = msg.Split(' ');
            string action = fields.Skip(1).First();
            string loopcount = fields.Skip(3).First();
            string formatstring = string.Empty;

            // A message containing TimeLeft carries a time span in its fourth field, and it is
            // reshown as hours:minutes:seconds. TimeSpan.Parse throws on text it cannot read.
            if (msg.Contains("TimeLeft"))
            {
                formatstring = Resources.Platform_Domain.RunlogData_TimeLimitedKineticLoopChanged;
                loopcount = TimeSpan.Parse(loopcount).ToString(@"hh\:mm\:ss");
            }
            else if (msg.Contains("WellLoopCount"))
            {
                var actionint = Convert.ToInt32(action);
                var loopcountint = Convert.ToInt32(loopcount);
                formatstring = Resources.Platform_Domain.RunlogData_WellLoopIterationChanged;
            }
            else
            {
                var actionint = Convert.ToInt32(action);
                var loopcountint = Convert.ToInt32(loopcount);
                formatstring = Resources.Platform_Domain.RunLogData_KineticIterationChanged;
            }

            // Both values go in as their original strings, except the reformatted time.
            return string.Format(formatstring, action, loopcount);
        }
    }
}
