/*
 * Protocol record for one coded card: commission version, UID, result, chip type and version, user
 * inputs, laser parameters and layouts per side, start and end time, and reader name. All fields
 * are plain public members without defaults.
 */
using System;
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class ProtocolCard
    {
        public uint commissionVersionID;
        public string UID;
        public bool codingResult;
        public string shortDesc;
        public int chipTypeID;
        public int chipVersionID;

        public List<UserInput> userInputs;

        public string laserParametersFront;
        public string laserParametersBack;

        public DateTime startTime;
        public DateTime endTime;

        public string readerName;

        public string layoutFront;
        public string layoutBack;
    }
}
