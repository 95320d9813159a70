/*
 * Carries the values for one label as a struct of public fields, and its ToString lists every
 * public field as a name and value line through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RSBL
{
    /// <summary>
    /// Being a struct, assigning or passing it copies all fields, but every copy still shares the
    /// same ScrapData list object with the original.
    /// </summary>
    public struct LabelInfo
    {
        public string ReportType;       
        public string ProductNo;        
        public string CustomProductNo;  
        public string ProductType;      
        public string CS2;              
        public string OrderNo;          
        public int OrderId;
        public string CustOrderNo;      
        public string NextOperation;    
        public string TillvNo;          
        public string RollNo;           
        public string Row;              
        public string Material;         
        public string LevInfo;          
        public string RepOperator;      
        public DateTime RepDate;        
        public DateTime StartDate;      
        public DateTime BestBeforeDate;
        /// <summary>
        /// Nullable, like EstimatedAmount; ToString prints an unset value as empty quotes.
        /// </summary>
        public DateTime? RollEndDate;
        public string LotNo;            
        public string SupplierNo;       
        public double ApprovedLength;   
        public double Area;             
        public double Length;           
        public double Thickness;        
        public double Weight;          
        public double Width;
        public string Unit;
        public string fileBCRollNo;     
        public string Site;             
        public string Department;       
        public string OperatorStation;  
        public string Machine;          
        public int User_Id;             
        public string UserName;         
        public string Operation;        
        public double? EstimatedAmount; 
        public DateTime TimeStamp;

        public string ExportPath;
        public string OrderNotes;
        public string ReferenceNumber;
         
        public double TotalScrapped;
        public double ScrappedOutside;
        public double ScrappedWithin;

        public int OrderBatch_Id;

        public List<ScrapInfo> ScrapData;

        public override string ToString()
        {
            // GetFields with no arguments returns the public fields, and .NET does not promise
            // declaration order, so the output lines may not follow the listing above.
            FieldInfo[] fieldInfo = this.GetType().GetFields();
            var objVal = this;
            // Each field becomes one line, for example [Width] = '12.5' under the current
            // culture's number format; null strings print as '', and ScrapData prints the list's
            // type name rather than its items.
            return string.Join("\n", fieldInfo.Select(p=> string.Format("[{0}] = '{1}'", p.Name, p.GetValue(objVal) )));
        }
    }
}
