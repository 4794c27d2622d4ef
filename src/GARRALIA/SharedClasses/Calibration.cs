using System;
using System.Collections.Generic;

namespace GARRALIA.SharedClasses
{
    /// <summary>
    /// One device calibration as the extranet stores it, with the status of each step.
    /// </summary>
    public class CalibrationSession
    {
        public int p_id;
        public int p_deviceId;
        public long p_pcbId;
        public int p_sinutestId;
        public int p_verificationPreStatus;
        public int p_calibrationStatus;
        public int p_verificationPostStatus;
        public int p_functionaltestStatus;
        public float p_verification_vgnd_0db;
        public float p_calibration_vgnd_0db;
    }

    /// <summary>
    /// The compensation values of one frequency band.
    /// </summary>
    public class CompensationInfo
    {
        public byte p_signature;
        public int p_upperFrequency;
        public float p_stage1Ch1Amp0dB, p_stage1Ch1Amp30dB, p_stage1Ch2Amp0dB, p_stage1Ch2Amp30dB, p_stage1Ch3Amp0dB, p_stage1Ch3Amp30dB;
        public float p_stage2Amp0dB, p_stage2Amp10dB, p_stage2Amp20dB, p_stage2Amp30dB;
        public float p_stage3Amp0dB, p_stage3Amp10dB, p_stage3Amp20dB, p_stage3Amp30dB;
        public int p_pot1;
        public int p_pot2;
        public float p_mixer;
        public DateTime p_current_calibration;
        public DateTime p_next_calibration;
    }

    /// <summary>
    /// Compensation values as saved for a calibration session.
    /// </summary>
    public class CalibrationData : CompensationInfo
    {
        public int p_sessionId;
        public int p_lowerFrequency;
        public int p_signalType;
    }

    /// <summary>
    /// One verification measurement: the input and the output at each level.
    /// </summary>
    public class VerificationData
    {
        public int m_sessionId;
        public int m_inputFreqTop;
        public int m_inputFreqDown;
        public bool m_finalVerification;
        public int m_inputChannel;
        public float m_inputLevel;
        public float m_output0dB, m_output10dB, m_output20dB, m_output30dB, m_output40dB;
        public float m_output50dB, m_output60dB, m_output70dB, m_output80dB, m_output90dB;
    }

    /// <summary>
    /// The results (passed or not) and measured values of a functional test, by test key.
    /// </summary>
    public class FunctionalTest
    {
        public int SessionId;
        public Dictionary<string, bool> Results = new Dictionary<string, bool>();
        public Dictionary<string, double> Values = new Dictionary<string, double>();

        public bool GetTestResult(string _key)
        {
            return Results.ContainsKey(_key) && Results[_key];
        }

        public int TestResultToBit(bool _result)
        {
            return _result ? 1 : 0;
        }

        public double GetTestValue(string _key)
        {
            return Values.ContainsKey(_key) ? Values[_key] : 0;
        }
    }
}
