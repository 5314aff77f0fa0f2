namespace TrueSuite.FPL { public class CFPLModule {} }
