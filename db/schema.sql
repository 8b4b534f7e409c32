SET sql_mode='';
SET NAMES utf8mb4;
ALTER DATABASE CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

-- VetHospital database for MariaDB 10.11: tables, views, procedures and seed rows.
-- Procedures read their arguments from session variables (@QueryType, @PatientID, ...) set by the
-- SQL Server replacement before `CALL Name()`; a variable not passed in that call is NULL.

-- Login and master tables
CREATE TABLE tbl_UserMaster (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(100),
  UserPass VARCHAR(255),
  UserRoll VARCHAR(50),
  EmpID INT DEFAULT 0,
  UserAddedBy INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_SpecialityMaster (
  SpecialityID INT AUTO_INCREMENT PRIMARY KEY,
  SpecialityName VARCHAR(200),
  PageURL VARCHAR(100),
  TableName VARCHAR(100),
  Price INT DEFAULT 0,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_DepartmentMaster (
  DepartmentID INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(200),
  PageURL VARCHAR(100),
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_DoctorMaster (
  DoctorID INT AUTO_INCREMENT PRIMARY KEY,
  DocName VARCHAR(200),
  DocAddress TEXT,
  DocMobileNo VARCHAR(50),
  DocImage VARCHAR(255),
  Speciality VARCHAR(255),
  Spnames VARCHAR(2000),
  UserName VARCHAR(100),
  UserPassword VARCHAR(255),
  DigiSignPath VARCHAR(255),
  MSVCRegistrationNumber VARCHAR(100),
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_SpeciesMaster (
  SpeciesID INT AUTO_INCREMENT PRIMARY KEY,
  Species VARCHAR(200),
  SpeciesType VARCHAR(50),
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_BreedMaster (
  BreedID INT AUTO_INCREMENT PRIMARY KEY,
  Breed VARCHAR(200),
  SpeciesID INT,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_SpeciesPartDetails (
  SpeciesPartDetailsID INT AUTO_INCREMENT PRIMARY KEY,
  SpeciesID INT,
  SpeciesPartName VARCHAR(200),
  Details TEXT,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_MedicineMaster (
  MedicineID INT AUTO_INCREMENT PRIMARY KEY,
  MedicineName VARCHAR(200),
  MedicineDose VARCHAR(255),
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_VaccinationMaster (
  VaccineID INT AUTO_INCREMENT PRIMARY KEY,
  VaccineName VARCHAR(200),
  SpeciesID INT,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_LabExamMaster (
  LabExamID INT AUTO_INCREMENT PRIMARY KEY,
  LabExamName VARCHAR(200),
  LabExamFor VARCHAR(50)
);

CREATE TABLE tbl_PhyEXamination (
  PhyExaminationID INT AUTO_INCREMENT PRIMARY KEY,
  AnimalType VARCHAR(50),
  PhyExamination VARCHAR(200),
  Details TEXT
);

-- Patients, visits, follow-ups
CREATE TABLE tbl_PatientMaster (
  PatientID INT AUTO_INCREMENT PRIMARY KEY,
  PatientName VARCHAR(200),
  OwnerID INT,
  OwnerName VARCHAR(200),
  WANo VARCHAR(50),
  AlternateNo VARCHAR(50),
  EmailID VARCHAR(200),
  Address TEXT,
  DOB DATE DEFAULT '1900-01-01',
  Sex VARCHAR(20),
  Age INT,
  Weight VARCHAR(50),
  Allergies TEXT,
  PrevHistory TEXT,
  PrevTreat TEXT,
  Remark TEXT,
  Nos INT,
  UserName VARCHAR(100),
  UserPassword VARCHAR(255),
  SpeciesID INT,
  BreedID INT,
  PatientType VARCHAR(50),
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_PatientImages (
  ImageID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  ImageName VARCHAR(255),
  ImgPath VARCHAR(1000),
  VisitID INT,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_FirmEntry (
  PatientEntryID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  SpeciesTypeID INT,
  BreedID INT,
  CountOfAnimal INT,
  OwnerID INT,
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_VisitMaster (
  VisitID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  VisitTime VARCHAR(50),
  Complaints TEXT,
  DoctorID VARCHAR(255) DEFAULT '',
  Department VARCHAR(255) DEFAULT '',
  DepartmentName VARCHAR(2000) DEFAULT '',
  VisitedDepart VARCHAR(255) DEFAULT '',
  VisitStatus VARCHAR(50) DEFAULT 'Pending',
  AddedBy VARCHAR(50),
  TotalBill INT DEFAULT 0,
  Charges INT DEFAULT 0,
  Remarks TEXT,
  AdminNote TEXT,
  Diagnosis TEXT,
  Notes TEXT,
  Treatment TEXT,
  Phy_Examination TEXT,
  Advice TEXT,
  FollowUpDate DATE DEFAULT '1900-01-01',
  UserID INT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_FollowUp (
  FollowUpID INT AUTO_INCREMENT PRIMARY KEY,
  VisitID INT,
  FollowUpDate DATE DEFAULT '1900-01-01',
  NextFollowUp DATE,
  History TEXT,
  PhyExamination TEXT,
  Discussion TEXT,
  Treatment TEXT,
  Advice TEXT,
  UserID INT,
  IPAddress VARCHAR(50),
  FollowUpStatus VARCHAR(50) DEFAULT 'Pending'
);

-- Consultation tables (columns in the order of their procedure's parameters)
CREATE TABLE tbl_MedicineEntry (
  MedicineEntryID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  StageOfLactPreg TEXT,
  MilkYeild TEXT,
  NoOfPreg TEXT,
  FoodIntake TEXT,
  FeedingPattern TEXT,
  WaterIntake TEXT,
  OtherDetail TEXT,
  Rumination TEXT,
  Defecation TEXT,
  DefecationDetails TEXT,
  Urination TEXT,
  UrinationDetails TEXT,
  Vaccination TEXT,
  Dworming TEXT,
  Phy_Examination TEXT,
  Assesment TEXT,
  TentativeDiag TEXT,
  Treatment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  OtherSymptoms TEXT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  IPAddress VARCHAR(50),
  FoodIntakeOther TEXT,
  WaterIntakeOther TEXT,
  BodyPartDetails TEXT,
  LabExam TEXT,
  LastTimeSimilarSymptoms TEXT,
  ChangeInDiet TEXT
);

CREATE TABLE tbl_ExoticBirds (
  BirdEntryID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  UserID INT,
  VisitID INT,
  Species TEXT,
  ReproductiveHist TEXT,
  Source TEXT,
  LengthOfOwner TEXT,
  PrevHistory TEXT,
  WhenPurchased TEXT,
  Environment TEXT,
  EnvironmentDetails TEXT,
  ExposedToLight TEXT,
  CleaningFreq TEXT,
  Interaction TEXT,
  ToxinsExposure TEXT,
  ContactWithOtherBird TEXT,
  Feeding TEXT,
  WaterSource TEXT,
  PrepnStoreMethod TEXT,
  BehaviourChanges TEXT,
  Discharge TEXT,
  Dyspned TEXT,
  Dropping TEXT,
  Trauma TEXT,
  PrevHist TEXT,
  TentDiag TEXT,
  Treatment TEXT,
  IPAddress VARCHAR(50),
  PrimSignObserved TEXT,
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_ExoticReptile (
  ReptileEntryID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  UserID INT,
  VisitID INT,
  Allergies TEXT,
  PriObservation TEXT,
  ApetiteChanges TEXT,
  Discharge TEXT,
  Eyes TEXT,
  Breathing TEXT,
  Faces TEXT,
  Shell TEXT,
  Trauma TEXT,
  PrevTreatment TEXT,
  Housing TEXT,
  TankSetup TEXT,
  BottomSubstrate TEXT,
  HidingBoxes TEXT,
  HeatSource TEXT,
  ShallowWaterContainer TEXT,
  FreqCleaingTank TEXT,
  FoodIntake TEXT,
  FeedingFreq TEXT,
  FoodOffered TEXT,
  ChangesInFood TEXT,
  TentDiag TEXT,
  Treatment TEXT,
  IPAddress VARCHAR(50),
  ExposureTime TEXT,
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_HomeopathicConsult (
  HomeopathicID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Advice TEXT,
  FollowUpDate DATE DEFAULT '1900-01-01',
  DoctorID INT,
  UserID INT,
  VisitID INT,
  TentDiag TEXT,
  Treatment TEXT,
  GeneralMadalities TEXT,
  AssociatedComplaint TEXT,
  PresentMedication TEXT,
  MentalSymptoms TEXT,
  MentalSymptomsOther TEXT,
  SkinProblems TEXT,
  Wounds TEXT,
  GynacIssue TEXT,
  GynacIssueOther TEXT,
  RespiratoryProblem TEXT,
  RespiratoryProblemOther TEXT,
  AutoImmuneDisorder TEXT,
  Thyroid TEXT,
  ThyroidOther TEXT,
  Miscellaneous TEXT,
  IPAddress VARCHAR(50),
  TotalBill INT,
  Charges INT,
  FollowUp DATE DEFAULT '1900-01-01'
);

CREATE TABLE tbl_DairyConsult (
  DairyConsultID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  FeedingConcentrates TEXT,
  MilkYeild TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  WasteManagemnt TEXT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  VaccinationStatus TEXT,
  DwormingStatus TEXT,
  Ventilation TEXT,
  WaterSource TEXT,
  WateringTime TEXT,
  PeriodBetween TEXT,
  FloorSpace TEXT,
  FeedingPattern TEXT,
  ShedCleaning TEXT,
  SilagePlant TEXT,
  MilkingManagement TEXT,
  DiseaseManagemnt TEXT,
  Heat_EstrousDetection TEXT,
  InfertilityCount TEXT,
  RepeatBreedingPer TEXT,
  FirstCalvingAge TEXT,
  FarmDiary TEXT,
  MilkReq TEXT,
  UserBottleSulking TEXT,
  MilkReplacement TEXT,
  CalfStarter TEXT,
  CalfWaterStartAge TEXT,
  AscitesObserved TEXT,
  ConcenrtatesForCalves TEXT,
  FirstHeatAge TEXT,
  MineralMixture TEXT,
  IPAddress VARCHAR(50),
  Treatment TEXT,
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_GynacEntry (
  GynacID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  OwnerID INT,
  PrimComplaint TEXT,
  CurrentStatus TEXT,
  LastHeat DATE DEFAULT '1900-01-01',
  HeatCycle TEXT,
  HeatDetailsOther TEXT,
  MilkYeild TEXT,
  StageOfPreg TEXT,
  NoOfPreg TEXT,
  LastCalving TEXT,
  CalvingDetails TEXT,
  AIHistory TEXT,
  Assesment TEXT,
  TentativeDiag TEXT,
  Treatment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  MatingHistory TEXT,
  Apetite TEXT,
  OtherPregSymp TEXT,
  PrevPregCount TEXT,
  PrevPregHist TEXT,
  DurtaionLastPart TEXT,
  HeatCycleInterval TEXT,
  OtherSymptoms TEXT,
  Miscellaneous TEXT,
  UserID INT,
  IPAddress VARCHAR(50),
  VisitID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_AnimalNutrition (
  NutritionID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  MilkYeild TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  PeriodBetweenDelHeat TEXT,
  Treatment TEXT,
  TentDiagnosis TEXT,
  NoOfAnimals TEXT,
  Breed TEXT,
  NoOfPregLact TEXT,
  StageOfPregLact TEXT,
  MilkFatSNF TEXT,
  PeriodAfterLastCalving TEXT,
  SupplimentsGivenAfterCalving TEXT,
  DewormingAfterCalving TEXT,
  FeedingTimes TEXT,
  FeedForOneAnimal TEXT,
  FeedForPregLact TEXT,
  FeedForDriedAnimal TEXT,
  Feed TEXT,
  Concentrates TEXT,
  ConcentrateName TEXT,
  SuggarCane TEXT,
  Silage TEXT,
  GivenAlongConcentrates TEXT,
  MineralMixName TEXT,
  NoOfTimesMineralMix TEXT,
  FeedMis TEXT,
  ScheduleOfFeedingDuringDry TEXT,
  ScheduleOfStartOfConcAfterDry TEXT,
  SupplimentsGivenBeforeCalving TEXT,
  SkingApperance TEXT,
  IPAddress VARCHAR(50),
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_SmallAnimalNutrition (
  SmallNutritionID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  Treatment TEXT,
  TentDiagnosis TEXT,
  TotalBill INT,
  Charges INT,
  PetFitness TEXT,
  PetActivity TEXT,
  FeedIntake TEXT,
  MealFreq TEXT,
  WaterIntake TEXT,
  WaterFreq TEXT,
  CurrentDietPlan TEXT,
  SpecificFoodPref TEXT,
  AnyDiseaseCondition TEXT,
  HistoryOfDiseaseCondition TEXT,
  Type TEXT,
  VaccinationStatus TEXT,
  IPAddress VARCHAR(50)
);

CREATE TABLE tbl_PoultryConsult (
  PoultryConsultID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  Assesment TEXT,
  IPAddress VARCHAR(50),
  PastTreatment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  TempInCage TEXT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  VaccinationStatus TEXT,
  DwormingStatus TEXT,
  LitterMgmt TEXT,
  TypeOfBirds TEXT,
  ShadeType TEXT,
  LitterMaterial TEXT,
  DebeakingType TEXT,
  LitterRaking TEXT,
  AreaOfShade TEXT,
  WaterSource TEXT,
  FoodIntake TEXT,
  FeedingTime TEXT,
  WateringTime TEXT,
  ShedCleaning TEXT,
  FeedAdditivesSuppl TEXT,
  Biosecurity TEXT,
  SecOther TEXT,
  ShedCloths TEXT,
  VaccSchedule TEXT,
  DewormingSchedule TEXT,
  RedentControl TEXT,
  Ventilation TEXT,
  PeriodBetween TEXT,
  BrooderType TEXT,
  BroodingTime TEXT,
  CageArea TEXT,
  BirdsPerCage TEXT,
  AverageEggProd TEXT,
  LightExpo TEXT,
  Hatchery TEXT,
  EggCleaning TEXT,
  Eumigation TEXT,
  EggTurning TEXT,
  ShedDetails TEXT,
  LayerMisc TEXT,
  LayerVaccination TEXT,
  TotalBill INT,
  Charges INT
);

CREATE TABLE tbl_Ruminant (
  RuminantID INT AUTO_INCREMENT PRIMARY KEY,
  PatientID INT,
  VisitDate DATE DEFAULT '1900-01-01',
  Complaint TEXT,
  StageOfLactPreg TEXT,
  NoOfPreg TEXT,
  FoodIntake TEXT,
  FeedingPattern TEXT,
  WaterIntake TEXT,
  Rumination TEXT,
  Defecation TEXT,
  DefecationDetails TEXT,
  Urination TEXT,
  UrinationDetails TEXT,
  Vaccination TEXT,
  Dworming TEXT,
  Phy_Examination TEXT,
  Assesment TEXT,
  TentativeDiag TEXT,
  Treatment TEXT,
  Advice TEXT,
  FollowUp DATE DEFAULT '1900-01-01',
  DoctorID INT,
  OtherSymptoms TEXT,
  Miscellaneous TEXT,
  UserID INT,
  VisitID INT,
  BodyPartDetails TEXT,
  LabExam TEXT,
  DaysPassedSinceFirstSign TEXT,
  TotalBill INT,
  Charges INT,
  PrimarySymptoms TEXT,
  PrimaryTreatment TEXT,
  UtilityOfAnimal TEXT,
  ScaleOfPractice TEXT,
  ManagedBy TEXT,
  AccessToVetService TEXT,
  NoOfSmallRuminants TEXT,
  AffectedAnimals TEXT,
  Infrastructure TEXT,
  Zone TEXT,
  SupplementsGiven TEXT,
  SymptomsAssociatedWithFeedingPattern TEXT,
  FeedingSymptoms TEXT,
  SkinProblems TEXT,
  SkingCondition TEXT,
  HairFallPatterns TEXT,
  CombingPattern TEXT,
  Shearing TEXT,
  PresentClimiaticCondition TEXT,
  GynaecologicalProblems TEXT,
  Wound TEXT,
  WoundPosition TEXT,
  TypeOfWound TEXT,
  Discription TEXT,
  PrimaryFirstAidDone TEXT,
  CanAnimalLickThatArea TEXT,
  TreatmentByMedicine TEXT,
  VaccineTaken TEXT,
  ChangeInBehaviourAfterWound TEXT,
  AccessibleToFlies TEXT,
  Dystocia TEXT,
  RepeatBreedingSyndrome TEXT,
  LowSpermCount TEXT,
  ProblemsRelatedToUterus TEXT,
  PreviousTreatment TEXT,
  Duration TEXT,
  Odour TEXT,
  IPAddress VARCHAR(50)
);

-- Tables read only by AutoComplete.asmx (left empty)
CREATE TABLE tbl_ProductMaster (
  ProductID INT AUTO_INCREMENT PRIMARY KEY,
  ProductName VARCHAR(200)
);

CREATE TABLE tbl_TimeMaster (
  TimeID INT AUTO_INCREMENT PRIMARY KEY,
  ItemName VARCHAR(200),
  ItemType VARCHAR(100)
);

CREATE TABLE tbl_UnitNames (
  UnitID INT AUTO_INCREMENT PRIMARY KEY,
  UnitName VARCHAR(100)
);

CREATE TABLE tbl_PatReg (
  PAT_ID INT AUTO_INCREMENT PRIMARY KEY,
  PAT_OPD_NO VARCHAR(50),
  PAT_NAME VARCHAR(200),
  PAT_MOBILE VARCHAR(50)
);

CREATE TABLE tbl_ItemMaster_Raw (
  Item_ID INT AUTO_INCREMENT PRIMARY KEY,
  Item_Code VARCHAR(50),
  ItemName VARCHAR(200)
);

CREATE TABLE tbl_PartyMaster (
  PartyID INT AUTO_INCREMENT PRIMARY KEY,
  PartyCode VARCHAR(50),
  PartyName VARCHAR(200)
);

-- Views (a comma-list DoctorID or Department joins on its first item)
CREATE VIEW VW_PatientDetails AS
SELECT p.OwnerID, p.OwnerName, p.WANo, p.AlternateNo, p.EmailID, p.Address,
       p.PatientID, p.PatientName, p.DOB, p.Sex, p.Age, p.Weight, p.Nos AS nos,
       COALESCE(NULLIF(p.PatientType, ''), s.SpeciesType) AS PatientType, s.SpeciesType,
       p.SpeciesID, p.BreedID, s.Species, b.Breed, p.Allergies, p.PrevHistory, p.PrevTreat, p.Remark
FROM tbl_PatientMaster p
LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = p.SpeciesID
LEFT JOIN tbl_BreedMaster b ON b.BreedID = p.BreedID;

CREATE VIEW VW_PatientVisit AS
SELECT v.VisitID, v.PatientID, v.DoctorID, p.PatientName, p.OwnerName, p.OwnerID,
       v.Complaints, v.VisitDate, v.VisitTime, v.DepartmentName, v.Department, v.VisitedDepart,
       v.VisitStatus, v.AddedBy, v.TotalBill, v.Charges, v.Remarks, v.AdminNote,
       v.Diagnosis, v.Notes, v.Treatment, v.Phy_Examination, v.Advice, v.FollowUpDate,
       d.DocName, p.Sex, p.Age, p.Weight, p.Allergies, p.PrevTreat, p.PrevHistory, p.DOB,
       s.SpeciesID, s.SpeciesType, s.Species, b.BreedID, b.Breed,
       COALESCE(NULLIF(p.PatientType, ''), s.SpeciesType) AS PatientType
FROM tbl_VisitMaster v
LEFT JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID
LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = p.SpeciesID
LEFT JOIN tbl_BreedMaster b ON b.BreedID = p.BreedID
LEFT JOIN tbl_DoctorMaster d ON d.DoctorID = NULLIF(SUBSTRING_INDEX(v.DoctorID, ',', 1), '');

CREATE VIEW VW_VisitPatientDetails AS
SELECT v.VisitID, v.PatientID, p.PatientName, p.OwnerName, p.OwnerID, v.Complaints,
       v.VisitDate, v.VisitTime, v.DepartmentName, v.Department, v.DoctorID, v.VisitStatus,
       v.TotalBill, v.Charges, v.Remarks, v.AdminNote,
       d.DocName, sp.SpecialityName, d.DocMobileNo, d.MSVCRegistrationNumber, d.DigiSignPath,
       sp.TableName, COALESCE(NULLIF(p.PatientType, ''), s.SpeciesType) AS PatientType,
       p.Sex, p.Age, p.Weight, s.Species, b.Breed, p.WANo, p.Address
FROM tbl_VisitMaster v
LEFT JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID
LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = p.SpeciesID
LEFT JOIN tbl_BreedMaster b ON b.BreedID = p.BreedID
LEFT JOIN tbl_DoctorMaster d ON d.DoctorID = NULLIF(SUBSTRING_INDEX(v.DoctorID, ',', 1), '')
LEFT JOIN tbl_SpecialityMaster sp ON sp.SpecialityID = NULLIF(SUBSTRING_INDEX(v.Department, ',', 1), '');

CREATE VIEW VW_FollowUP AS
SELECT f.FollowUpID, f.VisitID, v.PatientID, p.PatientName, p.OwnerName, p.OwnerID,
       v.VisitDate, f.FollowUpDate, f.NextFollowUp, f.History, f.PhyExamination, f.Discussion,
       f.Treatment, f.Advice, f.FollowUpStatus, v.DoctorID, d.DocName, sp.SpecialityName,
       d.DocMobileNo, d.MSVCRegistrationNumber, d.DigiSignPath,
       v.Department, v.DepartmentName, v.Complaints
FROM tbl_FollowUp f
LEFT JOIN tbl_VisitMaster v ON v.VisitID = f.VisitID
LEFT JOIN tbl_PatientMaster p ON p.PatientID = v.PatientID
LEFT JOIN tbl_DoctorMaster d ON d.DoctorID = NULLIF(SUBSTRING_INDEX(v.DoctorID, ',', 1), '')
LEFT JOIN tbl_SpecialityMaster sp ON sp.SpecialityID = NULLIF(SUBSTRING_INDEX(v.Department, ',', 1), '');

CREATE VIEW VW_FirmPatient AS
SELECT fe.PatientEntryID, fe.PatientID, fe.OwnerID, s.Species, b.Breed,
       fe.SpeciesTypeID, fe.BreedID, fe.CountOfAnimal
FROM tbl_FirmEntry fe
LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = fe.SpeciesTypeID
LEFT JOIN tbl_BreedMaster b ON b.BreedID = fe.BreedID;

-- Procedures
DELIMITER //

CREATE FUNCTION fn_Date(d VARCHAR(40)) RETURNS DATE DETERMINISTIC
RETURN IF(d IS NULL OR TRIM(d) = '', '1900-01-01', COALESCE(DATE(d), '1900-01-01')) //

CREATE PROCEDURE ProcValidate_User()
BEGIN
  DECLARE vUserName VARCHAR(100) DEFAULT @UserName;
  SELECT u.UserName, u.UserID, u.UserRoll, u.EmpID, d.Speciality, s.SpecialityName
  FROM tbl_UserMaster u
  LEFT JOIN tbl_DoctorMaster d ON d.DoctorID = u.EmpID
  LEFT JOIN tbl_SpecialityMaster s ON s.SpecialityID = NULLIF(SUBSTRING_INDEX(d.Speciality, ',', 1), '')
  WHERE u.UserName = vUserName AND BINARY u.UserPass = BINARY @UserPass AND @UserPass <> '';
END //

CREATE PROCEDURE ProcValidateOwner()
BEGIN
  DECLARE vUserName VARCHAR(100) DEFAULT @UserName;
  SELECT MIN(UserName) AS UserName, MIN(OwnerName) AS OwnerName, OwnerID
  FROM tbl_PatientMaster
  WHERE UserName = vUserName AND BINARY UserPassword = BINARY @UserPassword AND @UserPassword <> ''
  GROUP BY OwnerID;
END //

CREATE PROCEDURE ProcGetSpeciesMaster()
BEGIN
  SELECT SpeciesID, Species, SpeciesType FROM tbl_SpeciesMaster ORDER BY SpeciesID;
END //

CREATE PROCEDURE ProcGetBreedMaster()
BEGIN
  SELECT 0 AS SrNo, b.BreedID, b.Breed, b.SpeciesID, 'Old' AS Stat, s.Species
  FROM tbl_BreedMaster b
  LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = b.SpeciesID
  ORDER BY b.BreedID;
END //

CREATE PROCEDURE ProcGetSpeciesPartDetails()
BEGIN
  SELECT 0 AS SrNo, SpeciesPartDetailsID, SpeciesID, Details, 'Old' AS Stat, SpeciesPartName
  FROM tbl_SpeciesPartDetails
  WHERE SpeciesID = @SpeciesID
  ORDER BY SpeciesPartDetailsID;
END //

CREATE PROCEDURE ProcGetDoctorMaster()
BEGIN
  SELECT DoctorID, DocName, DocAddress, DocMobileNo, DocImage, Speciality, Spnames,
         UserName, DigiSignPath, MSVCRegistrationNumber
  FROM tbl_DoctorMaster
  ORDER BY DoctorID;
END //

CREATE PROCEDURE ProcGetSpecialityMaster()
BEGIN
  SELECT SpecialityID, SpecialityName, PageURL, Price, TableName FROM tbl_SpecialityMaster ORDER BY SpecialityID;
END //

CREATE PROCEDURE ProcGetDepartmentMaster()
BEGIN
  SELECT DepartmentID, DepartmentName, PageURL FROM tbl_DepartmentMaster ORDER BY DepartmentID;
END //

CREATE PROCEDURE ProcGetMedicineMaster()
BEGIN
  SELECT MedicineID, MedicineName, MedicineDose FROM tbl_MedicineMaster ORDER BY MedicineID;
END //

CREATE PROCEDURE ProcGetVaccinationMaster()
BEGIN
  SELECT v.VaccineID, v.VaccineName, v.SpeciesID, s.Species
  FROM tbl_VaccinationMaster v
  LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = v.SpeciesID
  ORDER BY v.VaccineID;
END //

CREATE PROCEDURE ProcGetPatientMaster()
BEGIN
  SELECT p.PatientID, p.PatientName, p.OwnerName, p.OwnerID, p.WANo, p.AlternateNo, p.EmailID,
         p.Address, p.DOB, p.Sex, p.Age, p.Weight, p.Allergies, p.PrevHistory, p.PrevTreat, p.Remark,
         p.Nos AS nos, p.UserName, p.UserPassword, p.SpeciesID, p.BreedID, p.PatientType, s.Species, b.Breed
  FROM tbl_PatientMaster p
  LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = p.SpeciesID
  LEFT JOIN tbl_BreedMaster b ON b.BreedID = p.BreedID
  ORDER BY p.PatientID;
END //

CREATE PROCEDURE ProcGetOwnerPatient()
BEGIN
  SELECT p.PatientID, p.PatientName, s.Species, b.Breed, p.Sex, p.Age, p.Weight,
         NULLIF(p.DOB, '1900-01-01') AS DOB
  FROM tbl_PatientMaster p
  LEFT JOIN tbl_SpeciesMaster s ON s.SpeciesID = p.SpeciesID
  LEFT JOIN tbl_BreedMaster b ON b.BreedID = p.BreedID
  WHERE p.OwnerID = @OwnerID
  ORDER BY p.PatientID;
END //

CREATE PROCEDURE ProcGetPatientImages()
BEGIN
  SELECT 0 AS SrNo, ImageID, PatientID, ImageName, ImgPath, VisitID, 'Old' AS Stat
  FROM tbl_PatientImages
  WHERE PatientID = @PatientID
  ORDER BY ImageID;
END //

CREATE PROCEDURE Proc_tbl_DepartmentMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_DepartmentMaster (DepartmentName, UserID, IPAddress)
    VALUES (@DepartmentName, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS DepartmentID;
  ELSEIF @QueryType = 'Update' THEN
    UPDATE tbl_DepartmentMaster SET DepartmentName = @DepartmentName, UserID = @UserID, IPAddress = @IPAddress
    WHERE DepartmentID = @DepartmentID;
    SELECT @DepartmentID AS DepartmentID;
  ELSEIF @QueryType = 'Delete' THEN
    DELETE FROM tbl_DepartmentMaster WHERE DepartmentID = @DepartmentID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_SpecialityMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_SpecialityMaster (SpecialityName, UserID, IPAddress)
    VALUES (@SpecialityName, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS SpecialityID;
  ELSEIF @QueryType = 'Update' THEN
    UPDATE tbl_SpecialityMaster SET SpecialityName = @SpecialityName, UserID = @UserID, IPAddress = @IPAddress
    WHERE SpecialityID = @SpecialityID;
    SELECT @SpecialityID AS SpecialityID;
  ELSEIF @QueryType = 'Delete' THEN
    DELETE FROM tbl_SpecialityMaster WHERE SpecialityID = @SpecialityID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_MedicineMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_MedicineMaster (MedicineName, MedicineDose, UserID, IPAddress)
    VALUES (@MedicineName, @MedicineDose, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS MedicineID;
  ELSEIF @QueryType = 'Update' THEN
    UPDATE tbl_MedicineMaster SET MedicineName = @MedicineName, MedicineDose = @MedicineDose,
      UserID = @UserID, IPAddress = @IPAddress
    WHERE MedicineID = @MedicineID;
    SELECT @MedicineID AS MedicineID;
  ELSEIF @QueryType = 'Delete' THEN
    DELETE FROM tbl_MedicineMaster WHERE MedicineID = @MedicineID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_VaccinationMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_VaccinationMaster (VaccineName, SpeciesID, UserID, IPAddress)
    VALUES (@VaccineName, @SpeciesID, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS VaccineID;
  ELSE
    UPDATE tbl_VaccinationMaster SET VaccineName = @VaccineName, SpeciesID = @SpeciesID,
      UserID = @UserID, IPAddress = @IPAddress
    WHERE VaccineID = @VaccineID;
    SELECT @VaccineID AS VaccineID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_SpeciesMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_SpeciesMaster (Species, SpeciesType, UserID, IPAddress)
    VALUES (@Species, @SpeciesType, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS SpeciesID;
  ELSE
    UPDATE tbl_SpeciesMaster SET Species = @Species, SpeciesType = COALESCE(@SpeciesType, SpeciesType),
      UserID = @UserID, IPAddress = @IPAddress
    WHERE SpeciesID = @SpeciesID;
    SELECT @SpeciesID AS SpeciesID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_SpeciesPartDetails()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_SpeciesPartDetails (SpeciesID, SpeciesPartName, Details, UserID, IPAddress)
    VALUES (@SpeciesID, @SpeciesPartName, @Details, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS SpeciesPartDetailsID;
  ELSE
    UPDATE tbl_SpeciesPartDetails SET SpeciesID = @SpeciesID, SpeciesPartName = @SpeciesPartName,
      Details = @Details, UserID = @UserID, IPAddress = @IPAddress
    WHERE SpeciesPartDetailsID = @SpeciesPartDetailsID;
    SELECT @SpeciesPartDetailsID AS SpeciesPartDetailsID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_BreedMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_BreedMaster (Breed, SpeciesID, UserID, IPAddress)
    VALUES (@Breed, @SpeciesID, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS BreedID;
  ELSE
    UPDATE tbl_BreedMaster SET Breed = @Breed, SpeciesID = @SpeciesID, UserID = @UserID, IPAddress = @IPAddress
    WHERE BreedID = @BreedID;
    SELECT @BreedID AS BreedID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_DoctorMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_DoctorMaster (DocName, DocAddress, DocMobileNo, DocImage, Speciality, Spnames, UserName,
      UserPassword, DigiSignPath, MSVCRegistrationNumber, UserID, IPAddress)
    VALUES (@DocName, @DocAddress, @DocMobileNo, @DocImage, @Speciality, @Spnames, @UserName,
      @UserPassword, @DigiSignPath, @MSVCRegistrationNumber, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS DoctorID;
  ELSE
    UPDATE tbl_DoctorMaster SET
      DocName = COALESCE(@DocName, DocName),
      DocAddress = COALESCE(@DocAddress, DocAddress),
      DocMobileNo = COALESCE(@DocMobileNo, DocMobileNo),
      DocImage = IF(@DocImage IS NULL OR @DocImage = '', DocImage, @DocImage),
      Speciality = COALESCE(@Speciality, Speciality),
      Spnames = COALESCE(@Spnames, Spnames),
      UserName = IF(@UserName IS NULL OR @UserName = '', UserName, @UserName),
      UserPassword = IF(@UserPassword IS NULL OR @UserPassword = '', UserPassword, @UserPassword),
      DigiSignPath = IF(@DigiSignPath IS NULL OR @DigiSignPath = '', DigiSignPath, @DigiSignPath),
      MSVCRegistrationNumber = COALESCE(@MSVCRegistrationNumber, MSVCRegistrationNumber),
      UserID = @UserID, IPAddress = @IPAddress
    WHERE DoctorID = @DoctorID;
    SELECT @DoctorID AS DoctorID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_UserMaster()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_UserMaster (UserName, UserPass, UserRoll, EmpID, UserAddedBy, IPAddress)
    VALUES (@UserName, @UserPass, @UserRoll, @EmpID, @UserAddedBy, @IPAddress);
    SELECT LAST_INSERT_ID() AS UserID;
  ELSE
    UPDATE tbl_UserMaster SET
      UserName = IF(@UserName IS NULL OR @UserName = '', UserName, @UserName),
      UserPass = IF(@UserPass IS NULL OR @UserPass = '', UserPass, @UserPass),
      UserRoll = COALESCE(@UserRoll, UserRoll),
      EmpID = COALESCE(@EmpID, EmpID),
      IPAddress = @IPAddress
    WHERE UserID = @UserID;
    SELECT @UserID AS UserID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_PatientMaster()
BEGIN
  DECLARE vOwnerID INT;
  IF @QueryType = 'Insert' THEN
    SET vOwnerID = IF(@OwnerID IS NULL OR @OwnerID = '' OR @OwnerID = '0',
      (SELECT COALESCE(MAX(OwnerID), 0) + 1 FROM tbl_PatientMaster), @OwnerID);
    INSERT INTO tbl_PatientMaster (PatientName, OwnerID, OwnerName, WANo, AlternateNo, EmailID, Address, DOB,
      Sex, Age, Weight, Allergies, PrevHistory, PrevTreat, Remark, Nos, UserName, UserPassword,
      SpeciesID, BreedID, PatientType, UserID, IPAddress)
    VALUES (@PatientName, vOwnerID, @OwnerName, @WANo, @AlternateNo, @EmailID, @Address, fn_Date(@DOB),
      @Sex, @Age, @Weight, @Allergies, @PrevHistory, @PrevTreat, @Remark, @Nos, @UserName, @UserPassword,
      @SpeciesID, @BreedID, @PatientType, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS PatientID;
  ELSE
    UPDATE tbl_PatientMaster SET
      PatientName = COALESCE(@PatientName, PatientName),
      OwnerID = IF(@OwnerID IS NULL OR @OwnerID = '', OwnerID, @OwnerID),
      OwnerName = COALESCE(@OwnerName, OwnerName),
      WANo = COALESCE(@WANo, WANo),
      AlternateNo = COALESCE(@AlternateNo, AlternateNo),
      EmailID = COALESCE(@EmailID, EmailID),
      Address = COALESCE(@Address, Address),
      DOB = IF(@DOB IS NULL, DOB, fn_Date(@DOB)),
      Sex = COALESCE(@Sex, Sex),
      Age = COALESCE(@Age, Age),
      Weight = COALESCE(@Weight, Weight),
      Allergies = COALESCE(@Allergies, Allergies),
      PrevHistory = COALESCE(@PrevHistory, PrevHistory),
      PrevTreat = COALESCE(@PrevTreat, PrevTreat),
      Remark = COALESCE(@Remark, Remark),
      Nos = COALESCE(@Nos, Nos),
      UserName = IF(@UserName IS NULL OR @UserName = '', UserName, @UserName),
      UserPassword = IF(@UserPassword IS NULL OR @UserPassword = '', UserPassword, @UserPassword),
      SpeciesID = COALESCE(@SpeciesID, SpeciesID),
      BreedID = COALESCE(@BreedID, BreedID),
      PatientType = COALESCE(@PatientType, PatientType),
      UserID = @UserID, IPAddress = @IPAddress
    WHERE PatientID = @PatientID;
    SELECT @PatientID AS PatientID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_PatientMasterNew()
BEGIN
  CALL Proc_tbl_PatientMaster();
END //

CREATE PROCEDURE ProcUpdatePatient()
BEGIN
  UPDATE tbl_PatientMaster SET Age = COALESCE(@Age, Age), Weight = COALESCE(@Weight, Weight),
    Allergies = COALESCE(@Allergies, Allergies)
  WHERE PatientID = @PatientID;
  SELECT @PatientID AS PatientID;
END //

CREATE PROCEDURE Proc_tbl_PatientImages()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_PatientImages (PatientID, ImageName, ImgPath, VisitID, UserID, IPAddress)
    VALUES (@PatientID, @ImageName, @ImgPath, @VisitID, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS ImageID;
  ELSE
    UPDATE tbl_PatientImages SET PatientID = COALESCE(@PatientID, PatientID), ImageName = @ImageName,
      ImgPath = @ImgPath, VisitID = COALESCE(NULLIF(VisitID, 0), @VisitID), UserID = @UserID, IPAddress = @IPAddress
    WHERE ImageID = @ImageID;
    SELECT @ImageID AS ImageID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_FirmEntry()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_FirmEntry (PatientID, SpeciesTypeID, BreedID, CountOfAnimal, OwnerID, UserID, IPAddress)
    VALUES (@PatientID, @SpeciesTypeID, @BreedID, @CountOfAnimal, @OwnerID, @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS PatientEntryID;
  ELSE
    UPDATE tbl_FirmEntry SET PatientID = @PatientID, SpeciesTypeID = @SpeciesTypeID, BreedID = @BreedID,
      CountOfAnimal = @CountOfAnimal, OwnerID = @OwnerID, UserID = @UserID, IPAddress = @IPAddress
    WHERE PatientEntryID = @PatientEntryID;
    SELECT @PatientEntryID AS PatientEntryID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_VisitMaster()
BEGIN
  DECLARE vDepartmentName VARCHAR(2000);
  SET vDepartmentName = COALESCE(@DepartmentName,
    (SELECT GROUP_CONCAT(DepartmentName ORDER BY FIND_IN_SET(DepartmentID, @Department) SEPARATOR ',')
     FROM tbl_DepartmentMaster WHERE FIND_IN_SET(DepartmentID, @Department)), '');
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_VisitMaster (PatientID, VisitDate, VisitTime, Complaints, DoctorID, Department,
      DepartmentName, VisitedDepart, VisitStatus, AddedBy, TotalBill, Charges, Remarks, AdminNote,
      FollowUpDate, UserID, IPAddress)
    VALUES (@PatientID, fn_Date(@VisitDate), COALESCE(@VisitTime, DATE_FORMAT(NOW(), '%Y-%m-%d %H:%i:%s')),
      @Complaints, COALESCE(@DoctorID, ''), COALESCE(@Department, ''), vDepartmentName, '',
      IF(@VisitStatus IS NULL OR @VisitStatus = '', 'Pending', @VisitStatus), COALESCE(@AddedBy, 'Admin'),
      COALESCE(@TotalBill, 0), COALESCE(@Charges, 0), @Remarks, @AdminNote,
      '1900-01-01', @UserID, @IPAddress);
    SELECT LAST_INSERT_ID() AS VisitID;
  ELSE
    UPDATE tbl_VisitMaster SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      VisitTime = COALESCE(@VisitTime, VisitTime),
      Complaints = COALESCE(@Complaints, Complaints),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      Department = COALESCE(@Department, Department),
      DepartmentName = IF(@Department IS NULL, DepartmentName, vDepartmentName),
      VisitStatus = IF(@VisitStatus IS NULL OR @VisitStatus = '', VisitStatus, @VisitStatus),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges),
      Remarks = COALESCE(@Remarks, Remarks),
      AdminNote = COALESCE(@AdminNote, AdminNote),
      IPAddress = @IPAddress
    WHERE VisitID = @VisitID;
    SELECT @VisitID AS VisitID;
  END IF;
END //

CREATE PROCEDURE Proc_UpdateVisitMaster()
BEGIN
  UPDATE tbl_VisitMaster SET
    Complaints = COALESCE(@Complaints, Complaints),
    Diagnosis = COALESCE(@Diagnosis, Diagnosis),
    Notes = COALESCE(@Notes, Notes),
    Treatment = COALESCE(@Treatment, Treatment),
    Phy_Examination = COALESCE(@Phy_Examination, Phy_Examination),
    Advice = COALESCE(@Advice, Advice),
    FollowUpDate = IF(@FollowUpDate IS NULL, FollowUpDate, fn_Date(@FollowUpDate)),
    VisitStatus = 'Attended',
    IPAddress = COALESCE(@IPAddress, IPAddress)
  WHERE VisitID = @VisitID;
  SELECT @VisitID AS VisitID;
END //

CREATE PROCEDURE Proc_tbl_FollowUpInsert()
BEGIN
  IF fn_Date(@FollowUpDate) > '1900-01-01' AND NOT EXISTS
     (SELECT 1 FROM tbl_FollowUp WHERE VisitID = @VisitID AND FollowUpDate = fn_Date(@FollowUpDate)) THEN
    INSERT INTO tbl_FollowUp (VisitID, FollowUpDate, UserID, IPAddress, FollowUpStatus)
    VALUES (@VisitID, fn_Date(@FollowUpDate), @UserID, @IPAddress, 'Pending');
    SELECT LAST_INSERT_ID() AS FollowUpID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_FollowUp()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_FollowUp (VisitID, FollowUpDate, NextFollowUp, History, PhyExamination, Discussion,
      Treatment, Advice, UserID, IPAddress, FollowUpStatus)
    VALUES (@VisitID, fn_Date(@FollowUpDate), IF(@NextFollowUp IS NULL OR @NextFollowUp = '', NULL, fn_Date(@NextFollowUp)),
      @History, @PhyExamination, @Discussion, @Treatment, @Advice, @UserID, @IPAddress, 'Pending');
    SELECT LAST_INSERT_ID() AS FollowUpID;
  ELSE
    UPDATE tbl_FollowUp SET
      NextFollowUp = IF(@NextFollowUp IS NULL OR @NextFollowUp = '', NULL, fn_Date(@NextFollowUp)),
      History = COALESCE(@History, History),
      PhyExamination = COALESCE(@PhyExamination, PhyExamination),
      Discussion = COALESCE(@Discussion, Discussion),
      Treatment = COALESCE(@Treatment, Treatment),
      Advice = COALESCE(@Advice, Advice),
      UserID = COALESCE(@UserID, UserID),
      IPAddress = COALESCE(@IPAddress, IPAddress)
    WHERE FollowUpID = @FollowUpID;
    SELECT @FollowUpID AS FollowUpID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_MedicineEntry()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_MedicineEntry (PatientID, VisitDate, Complaint, StageOfLactPreg, MilkYeild, NoOfPreg,
      FoodIntake, FeedingPattern, WaterIntake, OtherDetail, Rumination, Defecation,
      DefecationDetails, Urination, UrinationDetails, Vaccination, Dworming, Phy_Examination,
      Assesment, TentativeDiag, Treatment, Advice, FollowUp, DoctorID,
      OtherSymptoms, Miscellaneous, UserID, VisitID, IPAddress, FoodIntakeOther,
      WaterIntakeOther, BodyPartDetails, LabExam, LastTimeSimilarSymptoms, ChangeInDiet)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @StageOfLactPreg, @MilkYeild, @NoOfPreg,
      @FoodIntake, @FeedingPattern, @WaterIntake, @OtherDetail, @Rumination, @Defecation,
      @DefecationDetails, @Urination, @UrinationDetails, @Vaccination, @Dworming, @Phy_Examination,
      @Assesment, @TentativeDiag, @Treatment, @Advice, fn_Date(@FollowUp), @DoctorID,
      @OtherSymptoms, @Miscellaneous, @UserID, @VisitID, @IPAddress, @FoodIntakeOther,
      @WaterIntakeOther, @BodyPartDetails, @LabExam, @LastTimeSimilarSymptoms, @ChangeInDiet);
    SELECT LAST_INSERT_ID() AS MedicineEntryID;
  ELSE
    UPDATE tbl_MedicineEntry SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      StageOfLactPreg = COALESCE(@StageOfLactPreg, StageOfLactPreg),
      MilkYeild = COALESCE(@MilkYeild, MilkYeild),
      NoOfPreg = COALESCE(@NoOfPreg, NoOfPreg),
      FoodIntake = COALESCE(@FoodIntake, FoodIntake),
      FeedingPattern = COALESCE(@FeedingPattern, FeedingPattern),
      WaterIntake = COALESCE(@WaterIntake, WaterIntake),
      OtherDetail = COALESCE(@OtherDetail, OtherDetail),
      Rumination = COALESCE(@Rumination, Rumination),
      Defecation = COALESCE(@Defecation, Defecation),
      DefecationDetails = COALESCE(@DefecationDetails, DefecationDetails),
      Urination = COALESCE(@Urination, Urination),
      UrinationDetails = COALESCE(@UrinationDetails, UrinationDetails),
      Vaccination = COALESCE(@Vaccination, Vaccination),
      Dworming = COALESCE(@Dworming, Dworming),
      Phy_Examination = COALESCE(@Phy_Examination, Phy_Examination),
      Assesment = COALESCE(@Assesment, Assesment),
      TentativeDiag = COALESCE(@TentativeDiag, TentativeDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      OtherSymptoms = COALESCE(@OtherSymptoms, OtherSymptoms),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      FoodIntakeOther = COALESCE(@FoodIntakeOther, FoodIntakeOther),
      WaterIntakeOther = COALESCE(@WaterIntakeOther, WaterIntakeOther),
      BodyPartDetails = COALESCE(@BodyPartDetails, BodyPartDetails),
      LabExam = COALESCE(@LabExam, LabExam),
      LastTimeSimilarSymptoms = COALESCE(@LastTimeSimilarSymptoms, LastTimeSimilarSymptoms),
      ChangeInDiet = COALESCE(@ChangeInDiet, ChangeInDiet)
    WHERE MedicineEntryID = @MedicineEntryID;
    SELECT @MedicineEntryID AS MedicineEntryID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_ExoticBirds()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_ExoticBirds (PatientID, VisitDate, Complaint, Assesment, Advice, FollowUp,
      DoctorID, UserID, VisitID, Species, ReproductiveHist, Source,
      LengthOfOwner, PrevHistory, WhenPurchased, Environment, EnvironmentDetails, ExposedToLight,
      CleaningFreq, Interaction, ToxinsExposure, ContactWithOtherBird, Feeding, WaterSource,
      PrepnStoreMethod, BehaviourChanges, Discharge, Dyspned, Dropping, Trauma,
      PrevHist, TentDiag, Treatment, IPAddress, PrimSignObserved, TotalBill,
      Charges)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @Advice, fn_Date(@FollowUp),
      @DoctorID, @UserID, @VisitID, @Species, @ReproductiveHist, @Source,
      @LengthOfOwner, @PrevHistory, @WhenPurchased, @Environment, @EnvironmentDetails, @ExposedToLight,
      @CleaningFreq, @Interaction, @ToxinsExposure, @ContactWithOtherBird, @Feeding, @WaterSource,
      @PrepnStoreMethod, @BehaviourChanges, @Discharge, @Dyspned, @Dropping, @Trauma,
      @PrevHist, @TentDiag, @Treatment, @IPAddress, @PrimSignObserved, @TotalBill,
      @Charges);
    SELECT LAST_INSERT_ID() AS BirdEntryID;
  ELSE
    UPDATE tbl_ExoticBirds SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      Species = COALESCE(@Species, Species),
      ReproductiveHist = COALESCE(@ReproductiveHist, ReproductiveHist),
      Source = COALESCE(@Source, Source),
      LengthOfOwner = COALESCE(@LengthOfOwner, LengthOfOwner),
      PrevHistory = COALESCE(@PrevHistory, PrevHistory),
      WhenPurchased = COALESCE(@WhenPurchased, WhenPurchased),
      Environment = COALESCE(@Environment, Environment),
      EnvironmentDetails = COALESCE(@EnvironmentDetails, EnvironmentDetails),
      ExposedToLight = COALESCE(@ExposedToLight, ExposedToLight),
      CleaningFreq = COALESCE(@CleaningFreq, CleaningFreq),
      Interaction = COALESCE(@Interaction, Interaction),
      ToxinsExposure = COALESCE(@ToxinsExposure, ToxinsExposure),
      ContactWithOtherBird = COALESCE(@ContactWithOtherBird, ContactWithOtherBird),
      Feeding = COALESCE(@Feeding, Feeding),
      WaterSource = COALESCE(@WaterSource, WaterSource),
      PrepnStoreMethod = COALESCE(@PrepnStoreMethod, PrepnStoreMethod),
      BehaviourChanges = COALESCE(@BehaviourChanges, BehaviourChanges),
      Discharge = COALESCE(@Discharge, Discharge),
      Dyspned = COALESCE(@Dyspned, Dyspned),
      Dropping = COALESCE(@Dropping, Dropping),
      Trauma = COALESCE(@Trauma, Trauma),
      PrevHist = COALESCE(@PrevHist, PrevHist),
      TentDiag = COALESCE(@TentDiag, TentDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      PrimSignObserved = COALESCE(@PrimSignObserved, PrimSignObserved),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE BirdEntryID = @BirdEntryID;
    SELECT @BirdEntryID AS BirdEntryID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_ExoticReptile()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_ExoticReptile (PatientID, VisitDate, Complaint, Assesment, Advice, FollowUp,
      DoctorID, UserID, VisitID, Allergies, PriObservation, ApetiteChanges,
      Discharge, Eyes, Breathing, Faces, Shell, Trauma,
      PrevTreatment, Housing, TankSetup, BottomSubstrate, HidingBoxes, HeatSource,
      ShallowWaterContainer, FreqCleaingTank, FoodIntake, FeedingFreq, FoodOffered, ChangesInFood,
      TentDiag, Treatment, IPAddress, ExposureTime, TotalBill, Charges)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @Advice, fn_Date(@FollowUp),
      @DoctorID, @UserID, @VisitID, @Allergies, @PriObservation, @ApetiteChanges,
      @Discharge, @Eyes, @Breathing, @Faces, @Shell, @Trauma,
      @PrevTreatment, @Housing, @TankSetup, @BottomSubstrate, @HidingBoxes, @HeatSource,
      @ShallowWaterContainer, @FreqCleaingTank, @FoodIntake, @FeedingFreq, @FoodOffered, @ChangesInFood,
      @TentDiag, @Treatment, @IPAddress, @ExposureTime, @TotalBill, @Charges);
    SELECT LAST_INSERT_ID() AS ReptileEntryID;
  ELSE
    UPDATE tbl_ExoticReptile SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      Allergies = COALESCE(@Allergies, Allergies),
      PriObservation = COALESCE(@PriObservation, PriObservation),
      ApetiteChanges = COALESCE(@ApetiteChanges, ApetiteChanges),
      Discharge = COALESCE(@Discharge, Discharge),
      Eyes = COALESCE(@Eyes, Eyes),
      Breathing = COALESCE(@Breathing, Breathing),
      Faces = COALESCE(@Faces, Faces),
      Shell = COALESCE(@Shell, Shell),
      Trauma = COALESCE(@Trauma, Trauma),
      PrevTreatment = COALESCE(@PrevTreatment, PrevTreatment),
      Housing = COALESCE(@Housing, Housing),
      TankSetup = COALESCE(@TankSetup, TankSetup),
      BottomSubstrate = COALESCE(@BottomSubstrate, BottomSubstrate),
      HidingBoxes = COALESCE(@HidingBoxes, HidingBoxes),
      HeatSource = COALESCE(@HeatSource, HeatSource),
      ShallowWaterContainer = COALESCE(@ShallowWaterContainer, ShallowWaterContainer),
      FreqCleaingTank = COALESCE(@FreqCleaingTank, FreqCleaingTank),
      FoodIntake = COALESCE(@FoodIntake, FoodIntake),
      FeedingFreq = COALESCE(@FeedingFreq, FeedingFreq),
      FoodOffered = COALESCE(@FoodOffered, FoodOffered),
      ChangesInFood = COALESCE(@ChangesInFood, ChangesInFood),
      TentDiag = COALESCE(@TentDiag, TentDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      ExposureTime = COALESCE(@ExposureTime, ExposureTime),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE ReptileEntryID = @ReptileEntryID;
    SELECT @ReptileEntryID AS ReptileEntryID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_HomeopathicConsult()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_HomeopathicConsult (PatientID, VisitDate, Complaint, Advice, FollowUpDate, DoctorID,
      UserID, VisitID, TentDiag, Treatment, GeneralMadalities, AssociatedComplaint,
      PresentMedication, MentalSymptoms, MentalSymptomsOther, SkinProblems, Wounds, GynacIssue,
      GynacIssueOther, RespiratoryProblem, RespiratoryProblemOther, AutoImmuneDisorder, Thyroid, ThyroidOther,
      Miscellaneous, IPAddress, TotalBill, Charges, FollowUp)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Advice, fn_Date(@FollowUpDate), @DoctorID,
      @UserID, @VisitID, @TentDiag, @Treatment, @GeneralMadalities, @AssociatedComplaint,
      @PresentMedication, @MentalSymptoms, @MentalSymptomsOther, @SkinProblems, @Wounds, @GynacIssue,
      @GynacIssueOther, @RespiratoryProblem, @RespiratoryProblemOther, @AutoImmuneDisorder, @Thyroid, @ThyroidOther,
      @Miscellaneous, @IPAddress, @TotalBill, @Charges, fn_Date(@FollowUpDate));
    SELECT LAST_INSERT_ID() AS HomeopathicID;
  ELSE
    UPDATE tbl_HomeopathicConsult SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Advice = COALESCE(@Advice, Advice),
      FollowUpDate = IF(@FollowUpDate IS NULL, FollowUpDate, fn_Date(@FollowUpDate)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      TentDiag = COALESCE(@TentDiag, TentDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      GeneralMadalities = COALESCE(@GeneralMadalities, GeneralMadalities),
      AssociatedComplaint = COALESCE(@AssociatedComplaint, AssociatedComplaint),
      PresentMedication = COALESCE(@PresentMedication, PresentMedication),
      MentalSymptoms = COALESCE(@MentalSymptoms, MentalSymptoms),
      MentalSymptomsOther = COALESCE(@MentalSymptomsOther, MentalSymptomsOther),
      SkinProblems = COALESCE(@SkinProblems, SkinProblems),
      Wounds = COALESCE(@Wounds, Wounds),
      GynacIssue = COALESCE(@GynacIssue, GynacIssue),
      GynacIssueOther = COALESCE(@GynacIssueOther, GynacIssueOther),
      RespiratoryProblem = COALESCE(@RespiratoryProblem, RespiratoryProblem),
      RespiratoryProblemOther = COALESCE(@RespiratoryProblemOther, RespiratoryProblemOther),
      AutoImmuneDisorder = COALESCE(@AutoImmuneDisorder, AutoImmuneDisorder),
      Thyroid = COALESCE(@Thyroid, Thyroid),
      ThyroidOther = COALESCE(@ThyroidOther, ThyroidOther),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges),
      FollowUp = IF(@FollowUpDate IS NULL, FollowUp, fn_Date(@FollowUpDate))
    WHERE HomeopathicID = @HomeopathicID;
    SELECT @HomeopathicID AS HomeopathicID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_DairyConsult()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_DairyConsult (PatientID, VisitDate, Complaint, Assesment, FeedingConcentrates, MilkYeild,
      Advice, FollowUp, DoctorID, WasteManagemnt, Miscellaneous, UserID,
      VisitID, VaccinationStatus, DwormingStatus, Ventilation, WaterSource, WateringTime,
      PeriodBetween, FloorSpace, FeedingPattern, ShedCleaning, SilagePlant, MilkingManagement,
      DiseaseManagemnt, Heat_EstrousDetection, InfertilityCount, RepeatBreedingPer, FirstCalvingAge, FarmDiary,
      MilkReq, UserBottleSulking, MilkReplacement, CalfStarter, CalfWaterStartAge, AscitesObserved,
      ConcenrtatesForCalves, FirstHeatAge, MineralMixture, IPAddress, Treatment, TotalBill,
      Charges)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @FeedingConcentrates, @MilkYeild,
      @Advice, fn_Date(@FollowUp), @DoctorID, @WasteManagemnt, @Miscellaneous, @UserID,
      @VisitID, @VaccinationStatus, @DwormingStatus, @Ventilation, @WaterSource, @WateringTime,
      @PeriodBetween, @FloorSpace, @FeedingPattern, @ShedCleaning, @SilagePlant, @MilkingManagement,
      @DiseaseManagemnt, @Heat_EstrousDetection, @InfertilityCount, @RepeatBreedingPer, @FirstCalvingAge, @FarmDiary,
      @MilkReq, @UserBottleSulking, @MilkReplacement, @CalfStarter, @CalfWaterStartAge, @AscitesObserved,
      @ConcenrtatesForCalves, @FirstHeatAge, @MineralMixture, @IPAddress, @Treatment, @TotalBill,
      @Charges);
    SELECT LAST_INSERT_ID() AS DairyConsultID;
  ELSE
    UPDATE tbl_DairyConsult SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      FeedingConcentrates = COALESCE(@FeedingConcentrates, FeedingConcentrates),
      MilkYeild = COALESCE(@MilkYeild, MilkYeild),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      WasteManagemnt = COALESCE(@WasteManagemnt, WasteManagemnt),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      VaccinationStatus = COALESCE(@VaccinationStatus, VaccinationStatus),
      DwormingStatus = COALESCE(@DwormingStatus, DwormingStatus),
      Ventilation = COALESCE(@Ventilation, Ventilation),
      WaterSource = COALESCE(@WaterSource, WaterSource),
      WateringTime = COALESCE(@WateringTime, WateringTime),
      PeriodBetween = COALESCE(@PeriodBetween, PeriodBetween),
      FloorSpace = COALESCE(@FloorSpace, FloorSpace),
      FeedingPattern = COALESCE(@FeedingPattern, FeedingPattern),
      ShedCleaning = COALESCE(@ShedCleaning, ShedCleaning),
      SilagePlant = COALESCE(@SilagePlant, SilagePlant),
      MilkingManagement = COALESCE(@MilkingManagement, MilkingManagement),
      DiseaseManagemnt = COALESCE(@DiseaseManagemnt, DiseaseManagemnt),
      Heat_EstrousDetection = COALESCE(@Heat_EstrousDetection, Heat_EstrousDetection),
      InfertilityCount = COALESCE(@InfertilityCount, InfertilityCount),
      RepeatBreedingPer = COALESCE(@RepeatBreedingPer, RepeatBreedingPer),
      FirstCalvingAge = COALESCE(@FirstCalvingAge, FirstCalvingAge),
      FarmDiary = COALESCE(@FarmDiary, FarmDiary),
      MilkReq = COALESCE(@MilkReq, MilkReq),
      UserBottleSulking = COALESCE(@UserBottleSulking, UserBottleSulking),
      MilkReplacement = COALESCE(@MilkReplacement, MilkReplacement),
      CalfStarter = COALESCE(@CalfStarter, CalfStarter),
      CalfWaterStartAge = COALESCE(@CalfWaterStartAge, CalfWaterStartAge),
      AscitesObserved = COALESCE(@AscitesObserved, AscitesObserved),
      ConcenrtatesForCalves = COALESCE(@ConcenrtatesForCalves, ConcenrtatesForCalves),
      FirstHeatAge = COALESCE(@FirstHeatAge, FirstHeatAge),
      MineralMixture = COALESCE(@MineralMixture, MineralMixture),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      Treatment = COALESCE(@Treatment, Treatment),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE DairyConsultID = @DairyConsultID;
    SELECT @DairyConsultID AS DairyConsultID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_GynacEntry()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_GynacEntry (PatientID, OwnerID, PrimComplaint, CurrentStatus, LastHeat, HeatCycle,
      HeatDetailsOther, MilkYeild, StageOfPreg, NoOfPreg, LastCalving, CalvingDetails,
      AIHistory, Assesment, TentativeDiag, Treatment, Advice, FollowUp,
      DoctorID, MatingHistory, Apetite, OtherPregSymp, PrevPregCount, PrevPregHist,
      DurtaionLastPart, HeatCycleInterval, OtherSymptoms, Miscellaneous, UserID, IPAddress,
      VisitID, VisitDate, TotalBill, Charges)
    VALUES (@PatientID, @OwnerID, @PrimComplaint, @CurrentStatus, fn_Date(@LastHeat), @HeatCycle,
      @HeatDetailsOther, @MilkYeild, @StageOfPreg, @NoOfPreg, @LastCalving, @CalvingDetails,
      @AIHistory, @Assesment, @TentativeDiag, @Treatment, @Advice, fn_Date(@FollowUp),
      @DoctorID, @MatingHistory, @Apetite, @OtherPregSymp, @PrevPregCount, @PrevPregHist,
      @DurtaionLastPart, @HeatCycleInterval, @OtherSymptoms, @Miscellaneous, @UserID, @IPAddress,
      @VisitID, fn_Date(@VisitDate), @TotalBill, @Charges);
    SELECT LAST_INSERT_ID() AS GynacID;
  ELSE
    UPDATE tbl_GynacEntry SET
      PatientID = COALESCE(@PatientID, PatientID),
      OwnerID = COALESCE(@OwnerID, OwnerID),
      PrimComplaint = COALESCE(@PrimComplaint, PrimComplaint),
      CurrentStatus = COALESCE(@CurrentStatus, CurrentStatus),
      LastHeat = IF(@LastHeat IS NULL, LastHeat, fn_Date(@LastHeat)),
      HeatCycle = COALESCE(@HeatCycle, HeatCycle),
      HeatDetailsOther = COALESCE(@HeatDetailsOther, HeatDetailsOther),
      MilkYeild = COALESCE(@MilkYeild, MilkYeild),
      StageOfPreg = COALESCE(@StageOfPreg, StageOfPreg),
      NoOfPreg = COALESCE(@NoOfPreg, NoOfPreg),
      LastCalving = COALESCE(@LastCalving, LastCalving),
      CalvingDetails = COALESCE(@CalvingDetails, CalvingDetails),
      AIHistory = COALESCE(@AIHistory, AIHistory),
      Assesment = COALESCE(@Assesment, Assesment),
      TentativeDiag = COALESCE(@TentativeDiag, TentativeDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      MatingHistory = COALESCE(@MatingHistory, MatingHistory),
      Apetite = COALESCE(@Apetite, Apetite),
      OtherPregSymp = COALESCE(@OtherPregSymp, OtherPregSymp),
      PrevPregCount = COALESCE(@PrevPregCount, PrevPregCount),
      PrevPregHist = COALESCE(@PrevPregHist, PrevPregHist),
      DurtaionLastPart = COALESCE(@DurtaionLastPart, DurtaionLastPart),
      HeatCycleInterval = COALESCE(@HeatCycleInterval, HeatCycleInterval),
      OtherSymptoms = COALESCE(@OtherSymptoms, OtherSymptoms),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      VisitID = COALESCE(@VisitID, VisitID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE GynacID = @GynacID;
    SELECT @GynacID AS GynacID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_AnimalNutrition()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_AnimalNutrition (PatientID, VisitDate, Complaint, Assesment, MilkYeild, Advice,
      FollowUp, DoctorID, Miscellaneous, UserID, VisitID, PeriodBetweenDelHeat,
      Treatment, TentDiagnosis, NoOfAnimals, Breed, NoOfPregLact, StageOfPregLact,
      MilkFatSNF, PeriodAfterLastCalving, SupplimentsGivenAfterCalving, DewormingAfterCalving, FeedingTimes, FeedForOneAnimal,
      FeedForPregLact, FeedForDriedAnimal, Feed, Concentrates, ConcentrateName, SuggarCane,
      Silage, GivenAlongConcentrates, MineralMixName, NoOfTimesMineralMix, FeedMis, ScheduleOfFeedingDuringDry,
      ScheduleOfStartOfConcAfterDry, SupplimentsGivenBeforeCalving, SkingApperance, IPAddress, TotalBill, Charges)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @MilkYeild, @Advice,
      fn_Date(@FollowUp), @DoctorID, @Miscellaneous, @UserID, @VisitID, @PeriodBetweenDelHeat,
      @Treatment, @TentDiagnosis, @NoOfAnimals, @Breed, @NoOfPregLact, @StageOfPregLact,
      @MilkFatSNF, @PeriodAfterLastCalving, @SupplimentsGivenAfterCalving, @DewormingAfterCalving, @FeedingTimes, @FeedForOneAnimal,
      @FeedForPregLact, @FeedForDriedAnimal, @Feed, @Concentrates, @ConcentrateName, @SuggarCane,
      @Silage, @GivenAlongConcentrates, @MineralMixName, @NoOfTimesMineralMix, @FeedMis, @ScheduleOfFeedingDuringDry,
      @ScheduleOfStartOfConcAfterDry, @SupplimentsGivenBeforeCalving, @SkingApperance, @IPAddress, @TotalBill, @Charges);
    SELECT LAST_INSERT_ID() AS NutritionID;
  ELSE
    UPDATE tbl_AnimalNutrition SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      MilkYeild = COALESCE(@MilkYeild, MilkYeild),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      PeriodBetweenDelHeat = COALESCE(@PeriodBetweenDelHeat, PeriodBetweenDelHeat),
      Treatment = COALESCE(@Treatment, Treatment),
      TentDiagnosis = COALESCE(@TentDiagnosis, TentDiagnosis),
      NoOfAnimals = COALESCE(@NoOfAnimals, NoOfAnimals),
      Breed = COALESCE(@Breed, Breed),
      NoOfPregLact = COALESCE(@NoOfPregLact, NoOfPregLact),
      StageOfPregLact = COALESCE(@StageOfPregLact, StageOfPregLact),
      MilkFatSNF = COALESCE(@MilkFatSNF, MilkFatSNF),
      PeriodAfterLastCalving = COALESCE(@PeriodAfterLastCalving, PeriodAfterLastCalving),
      SupplimentsGivenAfterCalving = COALESCE(@SupplimentsGivenAfterCalving, SupplimentsGivenAfterCalving),
      DewormingAfterCalving = COALESCE(@DewormingAfterCalving, DewormingAfterCalving),
      FeedingTimes = COALESCE(@FeedingTimes, FeedingTimes),
      FeedForOneAnimal = COALESCE(@FeedForOneAnimal, FeedForOneAnimal),
      FeedForPregLact = COALESCE(@FeedForPregLact, FeedForPregLact),
      FeedForDriedAnimal = COALESCE(@FeedForDriedAnimal, FeedForDriedAnimal),
      Feed = COALESCE(@Feed, Feed),
      Concentrates = COALESCE(@Concentrates, Concentrates),
      ConcentrateName = COALESCE(@ConcentrateName, ConcentrateName),
      SuggarCane = COALESCE(@SuggarCane, SuggarCane),
      Silage = COALESCE(@Silage, Silage),
      GivenAlongConcentrates = COALESCE(@GivenAlongConcentrates, GivenAlongConcentrates),
      MineralMixName = COALESCE(@MineralMixName, MineralMixName),
      NoOfTimesMineralMix = COALESCE(@NoOfTimesMineralMix, NoOfTimesMineralMix),
      FeedMis = COALESCE(@FeedMis, FeedMis),
      ScheduleOfFeedingDuringDry = COALESCE(@ScheduleOfFeedingDuringDry, ScheduleOfFeedingDuringDry),
      ScheduleOfStartOfConcAfterDry = COALESCE(@ScheduleOfStartOfConcAfterDry, ScheduleOfStartOfConcAfterDry),
      SupplimentsGivenBeforeCalving = COALESCE(@SupplimentsGivenBeforeCalving, SupplimentsGivenBeforeCalving),
      SkingApperance = COALESCE(@SkingApperance, SkingApperance),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE NutritionID = @NutritionID;
    SELECT @NutritionID AS NutritionID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_SmallAnimalNutrition()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_SmallAnimalNutrition (PatientID, VisitDate, Complaint, Assesment, Advice, FollowUp,
      DoctorID, Miscellaneous, UserID, VisitID, Treatment, TentDiagnosis,
      TotalBill, Charges, PetFitness, PetActivity, FeedIntake, MealFreq,
      WaterIntake, WaterFreq, CurrentDietPlan, SpecificFoodPref, AnyDiseaseCondition, HistoryOfDiseaseCondition,
      Type, VaccinationStatus, IPAddress)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @Advice, fn_Date(@FollowUp),
      @DoctorID, @Miscellaneous, @UserID, @VisitID, @Treatment, @TentDiagnosis,
      @TotalBill, @Charges, @PetFitness, @PetActivity, @FeedIntake, @MealFreq,
      @WaterIntake, @WaterFreq, @CurrentDietPlan, @SpecificFoodPref, @AnyDiseaseCondition, @HistoryOfDiseaseCondition,
      @Type, @VaccinationStatus, @IPAddress);
    SELECT LAST_INSERT_ID() AS SmallNutritionID;
  ELSE
    UPDATE tbl_SmallAnimalNutrition SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      Treatment = COALESCE(@Treatment, Treatment),
      TentDiagnosis = COALESCE(@TentDiagnosis, TentDiagnosis),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges),
      PetFitness = COALESCE(@PetFitness, PetFitness),
      PetActivity = COALESCE(@PetActivity, PetActivity),
      FeedIntake = COALESCE(@FeedIntake, FeedIntake),
      MealFreq = COALESCE(@MealFreq, MealFreq),
      WaterIntake = COALESCE(@WaterIntake, WaterIntake),
      WaterFreq = COALESCE(@WaterFreq, WaterFreq),
      CurrentDietPlan = COALESCE(@CurrentDietPlan, CurrentDietPlan),
      SpecificFoodPref = COALESCE(@SpecificFoodPref, SpecificFoodPref),
      AnyDiseaseCondition = COALESCE(@AnyDiseaseCondition, AnyDiseaseCondition),
      HistoryOfDiseaseCondition = COALESCE(@HistoryOfDiseaseCondition, HistoryOfDiseaseCondition),
      Type = COALESCE(@Type, Type),
      VaccinationStatus = COALESCE(@VaccinationStatus, VaccinationStatus),
      IPAddress = COALESCE(@IPAddress, IPAddress)
    WHERE SmallNutritionID = @SmallNutritionID;
    SELECT @SmallNutritionID AS SmallNutritionID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_PoultryConsult()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_PoultryConsult (PatientID, VisitDate, Complaint, Assesment, IPAddress, PastTreatment,
      Advice, FollowUp, DoctorID, TempInCage, Miscellaneous, UserID,
      VisitID, VaccinationStatus, DwormingStatus, LitterMgmt, TypeOfBirds, ShadeType,
      LitterMaterial, DebeakingType, LitterRaking, AreaOfShade, WaterSource, FoodIntake,
      FeedingTime, WateringTime, ShedCleaning, FeedAdditivesSuppl, Biosecurity, SecOther,
      ShedCloths, VaccSchedule, DewormingSchedule, RedentControl, Ventilation, PeriodBetween,
      BrooderType, BroodingTime, CageArea, BirdsPerCage, AverageEggProd, LightExpo,
      Hatchery, EggCleaning, Eumigation, EggTurning, ShedDetails, LayerMisc,
      LayerVaccination, TotalBill, Charges)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @Assesment, @IPAddress, @PastTreatment,
      @Advice, fn_Date(@FollowUp), @DoctorID, @TempInCage, @Miscellaneous, @UserID,
      @VisitID, @VaccinationStatus, @DwormingStatus, @LitterMgmt, @TypeOfBirds, @ShadeType,
      @LitterMaterial, @DebeakingType, @LitterRaking, @AreaOfShade, @WaterSource, @FoodIntake,
      @FeedingTime, @WateringTime, @ShedCleaning, @FeedAdditivesSuppl, @Biosecurity, @SecOther,
      @ShedCloths, @VaccSchedule, @DewormingSchedule, @RedentControl, @Ventilation, @PeriodBetween,
      @BrooderType, @BroodingTime, @CageArea, @BirdsPerCage, @AverageEggProd, @LightExpo,
      @Hatchery, @EggCleaning, @Eumigation, @EggTurning, @ShedDetails, @LayerMisc,
      @LayerVaccination, @TotalBill, @Charges);
    SELECT LAST_INSERT_ID() AS PoultryConsultID;
  ELSE
    UPDATE tbl_PoultryConsult SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      Assesment = COALESCE(@Assesment, Assesment),
      IPAddress = COALESCE(@IPAddress, IPAddress),
      PastTreatment = COALESCE(@PastTreatment, PastTreatment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      TempInCage = COALESCE(@TempInCage, TempInCage),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      VaccinationStatus = COALESCE(@VaccinationStatus, VaccinationStatus),
      DwormingStatus = COALESCE(@DwormingStatus, DwormingStatus),
      LitterMgmt = COALESCE(@LitterMgmt, LitterMgmt),
      TypeOfBirds = COALESCE(@TypeOfBirds, TypeOfBirds),
      ShadeType = COALESCE(@ShadeType, ShadeType),
      LitterMaterial = COALESCE(@LitterMaterial, LitterMaterial),
      DebeakingType = COALESCE(@DebeakingType, DebeakingType),
      LitterRaking = COALESCE(@LitterRaking, LitterRaking),
      AreaOfShade = COALESCE(@AreaOfShade, AreaOfShade),
      WaterSource = COALESCE(@WaterSource, WaterSource),
      FoodIntake = COALESCE(@FoodIntake, FoodIntake),
      FeedingTime = COALESCE(@FeedingTime, FeedingTime),
      WateringTime = COALESCE(@WateringTime, WateringTime),
      ShedCleaning = COALESCE(@ShedCleaning, ShedCleaning),
      FeedAdditivesSuppl = COALESCE(@FeedAdditivesSuppl, FeedAdditivesSuppl),
      Biosecurity = COALESCE(@Biosecurity, Biosecurity),
      SecOther = COALESCE(@SecOther, SecOther),
      ShedCloths = COALESCE(@ShedCloths, ShedCloths),
      VaccSchedule = COALESCE(@VaccSchedule, VaccSchedule),
      DewormingSchedule = COALESCE(@DewormingSchedule, DewormingSchedule),
      RedentControl = COALESCE(@RedentControl, RedentControl),
      Ventilation = COALESCE(@Ventilation, Ventilation),
      PeriodBetween = COALESCE(@PeriodBetween, PeriodBetween),
      BrooderType = COALESCE(@BrooderType, BrooderType),
      BroodingTime = COALESCE(@BroodingTime, BroodingTime),
      CageArea = COALESCE(@CageArea, CageArea),
      BirdsPerCage = COALESCE(@BirdsPerCage, BirdsPerCage),
      AverageEggProd = COALESCE(@AverageEggProd, AverageEggProd),
      LightExpo = COALESCE(@LightExpo, LightExpo),
      Hatchery = COALESCE(@Hatchery, Hatchery),
      EggCleaning = COALESCE(@EggCleaning, EggCleaning),
      Eumigation = COALESCE(@Eumigation, Eumigation),
      EggTurning = COALESCE(@EggTurning, EggTurning),
      ShedDetails = COALESCE(@ShedDetails, ShedDetails),
      LayerMisc = COALESCE(@LayerMisc, LayerMisc),
      LayerVaccination = COALESCE(@LayerVaccination, LayerVaccination),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges)
    WHERE PoultryConsultID = @PoultryConsultID;
    SELECT @PoultryConsultID AS PoultryConsultID;
  END IF;
END //

CREATE PROCEDURE Proc_tbl_Ruminant()
BEGIN
  IF @QueryType = 'Insert' THEN
    INSERT INTO tbl_Ruminant (PatientID, VisitDate, Complaint, StageOfLactPreg, NoOfPreg, FoodIntake,
      FeedingPattern, WaterIntake, Rumination, Defecation, DefecationDetails, Urination,
      UrinationDetails, Vaccination, Dworming, Phy_Examination, Assesment, TentativeDiag,
      Treatment, Advice, FollowUp, DoctorID, OtherSymptoms, Miscellaneous,
      UserID, VisitID, BodyPartDetails, LabExam, DaysPassedSinceFirstSign, TotalBill,
      Charges, PrimarySymptoms, PrimaryTreatment, UtilityOfAnimal, ScaleOfPractice, ManagedBy,
      AccessToVetService, NoOfSmallRuminants, AffectedAnimals, Infrastructure, Zone, SupplementsGiven,
      SymptomsAssociatedWithFeedingPattern, FeedingSymptoms, SkinProblems, SkingCondition, HairFallPatterns, CombingPattern,
      Shearing, PresentClimiaticCondition, GynaecologicalProblems, Wound, WoundPosition, TypeOfWound,
      Discription, PrimaryFirstAidDone, CanAnimalLickThatArea, TreatmentByMedicine, VaccineTaken, ChangeInBehaviourAfterWound,
      AccessibleToFlies, Dystocia, RepeatBreedingSyndrome, LowSpermCount, ProblemsRelatedToUterus, PreviousTreatment,
      Duration, Odour, IPAddress)
    VALUES (@PatientID, fn_Date(@VisitDate), @Complaint, @StageOfLactPreg, @NoOfPreg, @FoodIntake,
      @FeedingPattern, @WaterIntake, @Rumination, @Defecation, @DefecationDetails, @Urination,
      @UrinationDetails, @Vaccination, @Dworming, @Phy_Examination, @Assesment, @TentativeDiag,
      @Treatment, @Advice, fn_Date(@FollowUp), @DoctorID, @OtherSymptoms, @Miscellaneous,
      @UserID, @VisitID, @BodyPartDetails, @LabExam, @DaysPassedSinceFirstSign, @TotalBill,
      @Charges, @PrimarySymptoms, @PrimaryTreatment, @UtilityOfAnimal, @ScaleOfPractice, @ManagedBy,
      @AccessToVetService, @NoOfSmallRuminants, @AffectedAnimals, @Infrastructure, @Zone, @SupplementsGiven,
      @SymptomsAssociatedWithFeedingPattern, @FeedingSymptoms, @SkinProblems, @SkingCondition, @HairFallPatterns, @CombingPattern,
      @Shearing, @PresentClimiaticCondition, @GynaecologicalProblems, @Wound, @WoundPosition, @TypeOfWound,
      @Discription, @PrimaryFirstAidDone, @CanAnimalLickThatArea, @TreatmentByMedicine, @VaccineTaken, @ChangeInBehaviourAfterWound,
      @AccessibleToFlies, @Dystocia, @RepeatBreedingSyndrome, @LowSpermCount, @ProblemsRelatedToUterus, @PreviousTreatment,
      @Duration, @Odour, @IPAddress);
    SELECT LAST_INSERT_ID() AS RuminantID;
  ELSE
    UPDATE tbl_Ruminant SET
      PatientID = COALESCE(@PatientID, PatientID),
      VisitDate = IF(@VisitDate IS NULL, VisitDate, fn_Date(@VisitDate)),
      Complaint = COALESCE(@Complaint, Complaint),
      StageOfLactPreg = COALESCE(@StageOfLactPreg, StageOfLactPreg),
      NoOfPreg = COALESCE(@NoOfPreg, NoOfPreg),
      FoodIntake = COALESCE(@FoodIntake, FoodIntake),
      FeedingPattern = COALESCE(@FeedingPattern, FeedingPattern),
      WaterIntake = COALESCE(@WaterIntake, WaterIntake),
      Rumination = COALESCE(@Rumination, Rumination),
      Defecation = COALESCE(@Defecation, Defecation),
      DefecationDetails = COALESCE(@DefecationDetails, DefecationDetails),
      Urination = COALESCE(@Urination, Urination),
      UrinationDetails = COALESCE(@UrinationDetails, UrinationDetails),
      Vaccination = COALESCE(@Vaccination, Vaccination),
      Dworming = COALESCE(@Dworming, Dworming),
      Phy_Examination = COALESCE(@Phy_Examination, Phy_Examination),
      Assesment = COALESCE(@Assesment, Assesment),
      TentativeDiag = COALESCE(@TentativeDiag, TentativeDiag),
      Treatment = COALESCE(@Treatment, Treatment),
      Advice = COALESCE(@Advice, Advice),
      FollowUp = IF(@FollowUp IS NULL, FollowUp, fn_Date(@FollowUp)),
      DoctorID = COALESCE(@DoctorID, DoctorID),
      OtherSymptoms = COALESCE(@OtherSymptoms, OtherSymptoms),
      Miscellaneous = COALESCE(@Miscellaneous, Miscellaneous),
      UserID = COALESCE(@UserID, UserID),
      VisitID = COALESCE(@VisitID, VisitID),
      BodyPartDetails = COALESCE(@BodyPartDetails, BodyPartDetails),
      LabExam = COALESCE(@LabExam, LabExam),
      DaysPassedSinceFirstSign = COALESCE(@DaysPassedSinceFirstSign, DaysPassedSinceFirstSign),
      TotalBill = COALESCE(@TotalBill, TotalBill),
      Charges = COALESCE(@Charges, Charges),
      PrimarySymptoms = COALESCE(@PrimarySymptoms, PrimarySymptoms),
      PrimaryTreatment = COALESCE(@PrimaryTreatment, PrimaryTreatment),
      UtilityOfAnimal = COALESCE(@UtilityOfAnimal, UtilityOfAnimal),
      ScaleOfPractice = COALESCE(@ScaleOfPractice, ScaleOfPractice),
      ManagedBy = COALESCE(@ManagedBy, ManagedBy),
      AccessToVetService = COALESCE(@AccessToVetService, AccessToVetService),
      NoOfSmallRuminants = COALESCE(@NoOfSmallRuminants, NoOfSmallRuminants),
      AffectedAnimals = COALESCE(@AffectedAnimals, AffectedAnimals),
      Infrastructure = COALESCE(@Infrastructure, Infrastructure),
      Zone = COALESCE(@Zone, Zone),
      SupplementsGiven = COALESCE(@SupplementsGiven, SupplementsGiven),
      SymptomsAssociatedWithFeedingPattern = COALESCE(@SymptomsAssociatedWithFeedingPattern, SymptomsAssociatedWithFeedingPattern),
      FeedingSymptoms = COALESCE(@FeedingSymptoms, FeedingSymptoms),
      SkinProblems = COALESCE(@SkinProblems, SkinProblems),
      SkingCondition = COALESCE(@SkingCondition, SkingCondition),
      HairFallPatterns = COALESCE(@HairFallPatterns, HairFallPatterns),
      CombingPattern = COALESCE(@CombingPattern, CombingPattern),
      Shearing = COALESCE(@Shearing, Shearing),
      PresentClimiaticCondition = COALESCE(@PresentClimiaticCondition, PresentClimiaticCondition),
      GynaecologicalProblems = COALESCE(@GynaecologicalProblems, GynaecologicalProblems),
      Wound = COALESCE(@Wound, Wound),
      WoundPosition = COALESCE(@WoundPosition, WoundPosition),
      TypeOfWound = COALESCE(@TypeOfWound, TypeOfWound),
      Discription = COALESCE(@Discription, Discription),
      PrimaryFirstAidDone = COALESCE(@PrimaryFirstAidDone, PrimaryFirstAidDone),
      CanAnimalLickThatArea = COALESCE(@CanAnimalLickThatArea, CanAnimalLickThatArea),
      TreatmentByMedicine = COALESCE(@TreatmentByMedicine, TreatmentByMedicine),
      VaccineTaken = COALESCE(@VaccineTaken, VaccineTaken),
      ChangeInBehaviourAfterWound = COALESCE(@ChangeInBehaviourAfterWound, ChangeInBehaviourAfterWound),
      AccessibleToFlies = COALESCE(@AccessibleToFlies, AccessibleToFlies),
      Dystocia = COALESCE(@Dystocia, Dystocia),
      RepeatBreedingSyndrome = COALESCE(@RepeatBreedingSyndrome, RepeatBreedingSyndrome),
      LowSpermCount = COALESCE(@LowSpermCount, LowSpermCount),
      ProblemsRelatedToUterus = COALESCE(@ProblemsRelatedToUterus, ProblemsRelatedToUterus),
      PreviousTreatment = COALESCE(@PreviousTreatment, PreviousTreatment),
      Duration = COALESCE(@Duration, Duration),
      Odour = COALESCE(@Odour, Odour),
      IPAddress = COALESCE(@IPAddress, IPAddress)
    WHERE RuminantID = @RuminantID;
    SELECT @RuminantID AS RuminantID;
  END IF;
END //

DELIMITER ;

-- Seed rows
INSERT INTO tbl_SpecialityMaster (SpecialityID, SpecialityName, PageURL, TableName, Price) VALUES
  (1, 'Medicine - Small / Large / Equine', 'MedicineForm', 'tbl_MedicineEntry', 500),
  (2, 'Exotic Birds - Small', 'ExoticBirds', 'tbl_ExoticBirds', 600),
  (3, 'Exotic Reptiles - Small', 'ExoticReptile', 'tbl_ExoticReptile', 600),
  (4, 'Homeopathy - Small / Large / Equine', 'VeterinaryHomeopathy', 'tbl_HomeopathicConsult', 400),
  (5, 'Dairy Farm - Poultry/Dairy', 'DairyForm', 'tbl_DairyConsult', 1000),
  (6, 'Gynaecology - Large / Equine', 'GynaecForm', 'tbl_GynacEntry', 700),
  (7, 'Large Animal Nutrition', 'LargeAnimalNutrition', 'tbl_AnimalNutrition', 500),
  (8, 'Small Animal Nutrition', 'SmallAnimalNutrition', 'tbl_SmallAnimalNutrition', 400),
  (9, 'Poultry Farm - Poultry/Dairy', 'PoultryForm', 'tbl_PoultryConsult', 1000),
  (10, 'Sheep and Goat - Large', 'SmallRuminant', 'tbl_Ruminant', 500);

INSERT INTO tbl_DepartmentMaster (DepartmentID, DepartmentName, PageURL)
SELECT SpecialityID, SpecialityName, PageURL FROM tbl_SpecialityMaster ORDER BY SpecialityID;

INSERT INTO tbl_LabExamMaster (LabExamName, LabExamFor) VALUES
  ('Complete Blood Count', 'Both'),
  ('Urine Routine Examination', 'Both'),
  ('Faecal Examination', 'Both'),
  ('Serum Biochemistry', 'Both'),
  ('Skin Scraping', 'Small'),
  ('Blood Parasite Smear', 'Large'),
  ('California Mastitis Test', 'Large'),
  ('Coggins Test', 'Equine');

INSERT INTO tbl_PhyEXamination (AnimalType, PhyExamination, Details) VALUES
  ('Small', 'Temperature', 'Normal,Elevated,Subnormal'),
  ('Small', 'Mucous Membrane', 'Pink,Pale,Congested,Icteric,Cyanotic'),
  ('Small', 'Hydration', 'Normal,Mild Dehydration,Severe Dehydration'),
  ('Small', 'Lymph Nodes', 'Normal,Enlarged'),
  ('Large', 'Temperature', 'Normal,Elevated,Subnormal'),
  ('Large', 'Mucous Membrane', 'Pink,Pale,Congested,Icteric'),
  ('Large', 'Rumen Motility', 'Normal,Reduced,Absent'),
  ('Large', 'Hydration', 'Normal,Mild Dehydration,Severe Dehydration'),
  ('Equine', 'Temperature', 'Normal,Elevated,Subnormal'),
  ('Equine', 'Mucous Membrane', 'Pink,Pale,Congested,Icteric'),
  ('Equine', 'Gut Sounds', 'Normal,Reduced,Absent,Increased'),
  ('Equine', 'Capillary Refill Time', 'Under 2 seconds,Over 2 seconds');

INSERT INTO tbl_UserMaster (UserName, UserPass, UserRoll, EmpID) VALUES ('admin', 'e2hRawQt+1wGMthDV1nY1w==', 'Admin', 0);
