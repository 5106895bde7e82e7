/*
 * Fixed identifiers shared across the game: pitch positions and set-piece roles, match types, mail
 * types, one ladder team, and building kinds grouped as stadium, infrastructure, parking garage,
 * VIP parking and parking space. Each is a static readonly Guid parsed once from its string when
 * the class is first used. A Guid cannot be const, and a malformed string would surface as a
 * TypeInitializationException on that first access. Guid is a value type, so == compares the full
 * 128-bit value, as IsDefender does. IsDefender is the only method here and groups three defender
 * positions.
 */
using System;

namespace GALBERIX.Core
{
    public static class Guids
    {
        /// <summary>
        /// Each outfield line has center, left and right ids plus a separate bench id, so a bench
        /// slot is its own position rather than a flag on a field one. Guid parsing ignores hex
        /// case, so the mix of upper- and lower-case strings below yields ordinary values.
        /// </summary>
        public static readonly Guid Position_StrikerCenter = new Guid("16768A3B-38C8-444A-B2EB-24BACA5C40EA");
        public static readonly Guid Position_StrikerLeft = new Guid("5D9C5CC7-9931-40FF-9D04-2AF97C889726");
        public static readonly Guid Position_StrikerRight = new Guid("1AF0BD2E-3948-4B6D-87BC-0145C84CB8BC");
        public static readonly Guid Position_StrikerBench = new Guid("0A6A764B-F092-4DCA-A67A-805576DBBDC2");
        public static readonly Guid Position_MidfielderCenter = new Guid("6A1E9ABF-F86E-4D7F-BDE4-8F17F60E861C");
        public static readonly Guid Position_MidfielderLeft = new Guid("728BA19B-844B-4C78-822C-95C34F5B0636");
        public static readonly Guid Position_MidfielderRight = new Guid("8645D366-2A01-4D42-BC28-88017756AFF0");
        public static readonly Guid Position_MidfielderBench = new Guid("A4A57989-80AC-419B-833B-B5931A786914");
        public static readonly Guid Position_DefenderCenter = new Guid("8F16D33A-9A58-4543-B04E-8F97A13A1A9A");
        public static readonly Guid Position_DefenderLeft = new Guid("3165A814-A26D-4092-A20B-950242D5EB68");
        public static readonly Guid Position_DefenderRight = new Guid("1A2E9C2E-C32A-499E-A712-A4D33685B398");
        public static readonly Guid Position_DefenderBench = new Guid("0E597E34-4306-4781-8D6B-CA1A86C43297");
        /// <summary>
        /// The keeper has one field id and one bench id, with no left or right variants.
        /// </summary>
        public static readonly Guid Position_Keeper = new Guid("83399C36-8C20-47AB-98B6-B0E1E7BBAE0D");
        public static readonly Guid Position_KeeperBench = new Guid("129E887F-34E7-463B-927D-E9D5F700268A");
        /// <summary>
        /// Penalty, free kick, captain and corner kick ids share the Position_ prefix with the
        /// pitch slots. IsDefender returns false for each of them.
        /// </summary>
        public static readonly Guid Position_Penalty = new Guid("5651229e-c142-4533-9aca-ae1247bf3b9f");
        public static readonly Guid Position_Freekick = new Guid("39f78a21-e916-4b56-b253-642465f353d3");
        public static readonly Guid Position_Captain = new Guid("406eb8ec-57e2-42bc-8bfb-8c270147da95");
        public static readonly Guid Position_Cornerkick = new Guid("62be93df-f819-4486-9db9-ad65c56d1322");

        /// <summary>
        /// Two match type ids; any other Guid equals neither of them.
        /// </summary>
        public static readonly Guid MatchType_League = new Guid("5D0D0300-2E97-486E-BAF9-0F6F583FFD37");
        public static readonly Guid MatchType_Friendly = new Guid("5D62DEF8-CD09-4D33-9ACC-F9C44E5BF17F");

        /// <summary>
        /// Mail type ids, one per named kind.
        /// </summary>
        public static readonly Guid MailType_AssistantManager = new Guid("654e542f-9756-42f7-900e-fc8e1032bc7b");
        public static readonly Guid MailType_Administration = new Guid("ab816d7b-16cd-4dc6-a13d-76e0cd0cac34");
        public static readonly Guid MailType_Chairman = new Guid("1fd1c43f-fee8-4862-bf3c-382e40bff79a");
        public static readonly Guid MailType_TeamGT = new Guid("aafbc349-021a-43b3-8cfb-17ee9093a3f6");

        /// <summary>
        /// One fixed team id, held outside the other groups and compared by value like them.
        /// </summary>
        public static readonly Guid LadderTeamId = new Guid("0FDEBB6B-6A59-4BB0-BCEA-B0EAA5308BE7");

        //Stadium
        public static readonly Guid Building_Stadion = new Guid("DF0B1F1E-32B2-494D-BE7B-471A26E928B7");
        /// <summary>
        /// The building ids fall into the groups marked by the comments: the stadium and its parts,
        /// then infrastructure buildings, then numbered parking garages 1 to 7, VIP parking 1 to 6
        /// and parking spaces 1 to 20. The numbers exist only in the field names, so code cannot
        /// derive an id from a level number and must name the matching field.
        /// </summary>
        public static readonly Guid Building_Infrastruktur = new Guid("2FF131BC-DC91-4376-8948-5452CB846BA6");
        public static readonly Guid Building_Parkplatze = new Guid("EBACA28B-5B21-4CD7-9259-7C1FFECD8BAF");
        public static readonly Guid Building_StadiumStands = new Guid("6841898A-1A0A-4B66-90E4-F52CF4720FB8");
        public static readonly Guid Building_StadiumSeats = new Guid("8BFA436E-5080-4732-82BF-9279794E8BB7");
        public static readonly Guid Building_StadiumVips = new Guid("6AD08B4E-C787-4FF3-8517-C67DFDB27BCD");
        //Infratstructure
        public static readonly Guid Building_Fanshop = new Guid("1F7B17CA-7CD0-4F46-B295-EFD718BC1F84");
        public static readonly Guid Building_FitnessStudio = new Guid("4B36139B-78AB-4250-B236-89064A82230E");
        public static readonly Guid Building_Office = new Guid("D1709F1F-8C8E-437F-962E-3E6BF2A90DCC");
        public static readonly Guid Building_Hotel = new Guid("8996DE96-54FF-4344-925A-4821324B1AB8");
        public static readonly Guid Building_YouthCenter = new Guid("F5895854-A8EB-4B2D-8D9E-0BFAB48CC961");
        public static readonly Guid Building_MedCenter = new Guid("BDD5F28C-69D8-4E00-982E-B22CA2238BA3");
        public static readonly Guid Building_Museum = new Guid("1691B69C-F6C6-4BFC-B979-7BB130EC158E");
        public static readonly Guid Building_PublicView = new Guid("A77B8F13-5A0F-4C91-B7F5-77024D596357");
        public static readonly Guid Building_TrainingCenter = new Guid("7FFE23CE-8B4E-4D56-8079-78B2A08ADC96");
        //ParkingGarage
        public static readonly Guid Building_ParkingGarage1 = new Guid("2B5518E8-0D7B-4481-9037-E16F2EAE4398");
        public static readonly Guid Building_ParkingGarage2 = new Guid("F7FDC10B-D572-44FB-934F-8D9FE8892A7E");
        public static readonly Guid Building_ParkingGarage3 = new Guid("B96FF42A-FEBA-4092-9490-40EC233EDC9F");
        public static readonly Guid Building_ParkingGarage4 = new Guid("A9A110BB-1D81-4C3C-B144-10E9BA5A8E00");
        public static readonly Guid Building_ParkingGarage5 = new Guid("14817676-5EF9-4E29-82F4-719B21B139F0");
        public static readonly Guid Building_ParkingGarage6 = new Guid("BE06AA22-1BE2-496B-8CB4-5189C96C356F");
        public static readonly Guid Building_ParkingGarage7 = new Guid("E7E6B670-6522-4EDC-BEDF-180FA6F41F89");
        //ParkingVip
        public static readonly Guid Building_ParkingVip1 = new Guid("66B00340-7473-406D-88A5-F5EFA0DEED9B");
        public static readonly Guid Building_ParkingVip2 = new Guid("08C6E9D3-1ADB-4F00-BC62-04176FB13B25");
        public static readonly Guid Building_ParkingVip3 = new Guid("A7C56FA0-5236-427B-BE59-BCCC5C73D618");
        public static readonly Guid Building_ParkingVip4 = new Guid("558AF360-5C7F-4F11-8DD4-B50BA299D5C1");
        public static readonly Guid Building_ParkingVip5 = new Guid("2FB64945-9067-47A1-BFFA-880ACFC075FB");
        public static readonly Guid Building_ParkingVip6 = new Guid("9AD9B3B0-2CC5-48DA-B75E-391F90C2D26B");
        //ParkingSpace
        public static readonly Guid Building_ParkingSpace1 = new Guid("15C67147-67A1-4698-9F99-756A1EB59C75");
        /// <summary>
        /// Twenty parking space ids, the longest numbered series. No array or lookup gathers them,
        /// so adding a level means adding another field.
        /// </summary>
        public static readonly Guid Building_ParkingSpace2 = new Guid("C5BEA0D7-891B-4BCA-B0AA-B2B7A6D06144");
        public static readonly Guid Building_ParkingSpace3 = new Guid("3C2E4C51-DC38-44D5-B44D-2C244EF168C6");
        public static readonly Guid Building_ParkingSpace4 = new Guid("B68F6D3B-145E-4DDF-8500-9D7DC497BF08");
        public static readonly Guid Building_ParkingSpace5 = new Guid("992B8BB9-0EB5-4FD5-BB10-F78BC299084C");
        public static readonly Guid Building_ParkingSpace6 = new Guid("5695DD4D-B5B9-4172-881C-72E7C160035A");
        public static readonly Guid Building_ParkingSpace7 = new Guid("D900BB0E-6161-494B-85E2-68243AA8870A");
        public static readonly Guid Building_ParkingSpace8 = new Guid("81576B71-F21C-4E65-8FBB-02DC280D5A72");
        public static readonly Guid Building_ParkingSpace9 = new Guid("F4DB110E-F8E2-4B1A-9073-A1D5298DB31C");
        public static readonly Guid Building_ParkingSpace10 = new Guid("6F55D47B-65B4-4694-A045-9345359F3DBC");
        public static readonly Guid Building_ParkingSpace11 = new Guid("1D7E32CE-F64B-4CEE-B064-7066B95A4EC3");
        public static readonly Guid Building_ParkingSpace12 = new Guid("AE0B0C1E-471B-435F-BDF0-21E7AC3F7A0A");
        public static readonly Guid Building_ParkingSpace13 = new Guid("E9EC7F47-8F9F-4D9C-8855-60A9DAB2A625");
        public static readonly Guid Building_ParkingSpace14 = new Guid("351A5500-029B-4DC9-B2AB-D230233786D6");
        public static readonly Guid Building_ParkingSpace15 = new Guid("7472030E-086C-4CAE-AE3B-40E8B31D632F");
        public static readonly Guid Building_ParkingSpace16 = new Guid("106EFA67-77F6-4DC9-92D4-10782B2FD21C");
        public static readonly Guid Building_ParkingSpace17 = new Guid("F02D2952-0F80-4E50-AD27-AD5CC836E119");
        public static readonly Guid Building_ParkingSpace18 = new Guid("47C3C971-875E-4780-A554-C5A44FBB74B1");
        public static readonly Guid Building_ParkingSpace19 = new Guid("8A3DA1BC-E7BD-4A63-B84F-FBE90B677D83");
        public static readonly Guid Building_ParkingSpace20 = new Guid("93D0958B-EA11-46B0-B649-98357B3C9CF4");

        /// <summary>
        /// Extension on Guid that returns true only for the center, left and right defender ids.
        /// For example, Position_DefenderLeft.IsDefender() is true, while Position_DefenderBench,
        /// Position_Keeper and Guid.Empty all give false.
        /// </summary>
        public static bool IsDefender(this Guid positionId)
        {
            // Three value comparisons joined by ||, so evaluation stops at the first match. A new
            // defender slot counts only once it is added to this expression.
            return positionId == Position_DefenderCenter || positionId == Position_DefenderLeft || positionId == Position_DefenderRight;
        }
    }
}
