#!/usr/bin/env python3
"""Writes sample.xlsx (the SAF sample beside this script) and the tests' workbooks: one with an unknown sheet, and
vectors.xlsx (a General section, vector loads and moments, a member with a segment the reader does not know).
The sheets are plain SpreadsheetML with inline strings; run it again after changing a sheet here."""
import os, zipfile
from xml.sax.saxutils import escape

SAMPLE = [
    ("Project", [["Name", "Sample frame"], ["Description", "Two storeys, one bay"], ["Project nr.", "1"]]),
    ("Model", [["Name", "Frame"], ["SAF Version", "2.0.0"], ["Global coordinate system", "Z vertical"],
               ["LCS of cross-section", "ZYX"], ["System of units", "Metric"]]),
    ("StructuralStorey", [["Name", "Height level [m]", "Id"], ["Storey 0", 0, "st0"], ["Storey 1", 3, "st1"]]),
    ("StructuralMaterial", [["Name", "Type", "Quality", "E modulus [MPa]", "Id"],
                            ["C25/30", "Concrete", "C25/30", 31000, "m1"], ["S235", "Steel", "S235", 210000, "m2"]]),
    ("StructuralCrossSection", [["Name", "Material", "Cross-section type", "Shape", "Parameters [mm]", "Profile", "Form code", "Id"],
                                ["R300x500", "C25/30", "Parametric", "Rectangle", "300; 500", "", "", "cs1"],
                                ["IPE200", "S235", "Manufactured", "I", "", "IPE200", 1, "cs2"]]),
    ("StructuralPointConnection", [["Name", "Coordinate X [m]", "Coordinate Y [m]", "Coordinate Z [m]"]] +
        [["N%d" % (i + 1), x, y, z] for i, (x, y, z) in enumerate(
            [(0, 0, 0), (6, 0, 0), (6, 4, 0), (0, 4, 0), (0, 0, 3), (6, 0, 3), (6, 4, 3), (0, 4, 3),
             (2, 0, 0.5), (4, 0, 0.5), (4, 0, 2), (2, 0, 2)])]),
    ("StructuralCurveMember", [["Name", "Type", "Cross section", "Nodes", "Segments", "Begin node", "End node", "Length [m]", "Id"],
                               ["C1", "Column", "R300x500", "N1; N5", "Line", "N1", "N5", 3, "cm1"],
                               ["B1", "Beam", "IPE200", "N5; N6", "Line", "N5", "N6", 6, "cm2"]]),
    ("StructuralSurfaceMember", [["Name", "Type", "Material", "Thickness type", "Thickness [mm]", "System plane at", "Nodes", "Edges", "Id"],
                                 ["S1", "Plate", "C25/30", "Constant", 200, "Centre", "N5; N6; N7; N8", "Line; Line; Line; Line", "sm1"],
                                 ["W1", "Wall", "C25/30", "Constant", 250, "Centre", "N1; N2; N6; N5", "Line; Line; Line; Line", "sm2"],
                                 ["P1", "Shell", "C25/30", "Constant", 160, "Centre", "N2; N3; N7; N6", "Line; Line; Line; Line", "sm3"]]),
    ("StructuralSurfaceMemberOpening", [["Name", "2D Member", "Nodes", "Edges", "Id"],
                                        ["O1", "W1", "N9; N10; N11; N12", "Line; Line; Line; Line", "op1"]]),
    ("StructuralPointSupport", [["Name", "Type", "Node", "ux", "uy", "uz", "fix", "fiy", "fiz", "Id"],
                                ["Sup1", "Fixed", "N1", "Rigid", "Rigid", "Rigid", "Rigid", "Rigid", "Rigid", "ps1"]]),
    ("RelConnectsStructuralMember", [["Name", "Member", "Position", "ux", "uy", "uz", "fix", "fiy", "fiz", "Id"],
                                     ["H1", "B1", "End", "Rigid", "Rigid", "Rigid", "Rigid", "Free", "Free", "h1"]]),
    ("StructuralLoadGroup", [["Name", "Load group type", "Relation", "Id"], ["LG1", "Permanent", "Standard", "lg1"]]),
    ("StructuralLoadCase", [["Name", "Description", "Action type", "Load group", "Load type", "Duration", "Id"],
                            ["LC1", "Dead load", "Permanent", "LG1", "Self weight", "Long", "lc1"]]),
    ("StructuralLoadCombination", [["Name", "Category", "Load case name 1", "Load factor 1", "Id"],
                                   ["CO1", "ULS (Ultimate limit state)", "LC1", 1.35, "co1"]]),
    ("StructuralPointAction", [["Name", "Type", "Direction", "Force action", "Reference node", "Value [kN]", "Load case", "Coordinate system", "Id"],
                               ["F1", "Force", "Z", "In node", "N6", -10, "LC1", "Global", "pa1"]]),
    ("StructuralCurveAction", [["Name", "Type", "Force action", "Distribution", "Direction", "Value 1 [kN/m]", "Member", "Load case", "Coordinate system", "Id"],
                               ["L1", "Force", "On beam", "Uniform", "Z", -5, "B1", "LC1", "Local", "ca1"]]),
    ("StructuralSurfaceAction", [["Name", "Direction", "Type", "Value [kN/m2]", "2D Member", "Load case", "Coordinate system", "Id"],
                                 ["Q1", "Z", "Force", -2, "S1", "LC1", "Global", "sa1"]]),
    ("StructuralPointMoment", [["Name", "Direction", "Force action", "Reference node", "Value [kNm]", "Load case", "Id"],
                               ["M1", "My", "In node", "N7", 3, "LC1", "pm1"]]),
    ("StructuralPointActionFree", [["Name", "Direction", "Value [kN]", "Vector (X; Y; Z)", "Load case", "Coordinate X [m]", "Coordinate Y [m]", "Coordinate Z [m]", "Id"],
                                   ["F2", "Vector", -6, "0; 3; 4", "LC1", 3, 2, 3, "pf1"]]),
]

def column(n):
    s = ""
    n += 1
    while n:
        n, r = divmod(n - 1, 26)
        s = chr(65 + r) + s
    return s

def sheet_xml(rows):
    out = []
    for r, row in enumerate(rows):
        cells = []
        for c, v in enumerate(row):
            ref = "%s%d" % (column(c), r + 1)
            if isinstance(v, (int, float)):
                cells.append('<c r="%s"><v>%s</v></c>' % (ref, v))
            elif v != "":
                cells.append('<c r="%s" t="inlineStr"><is><t>%s</t></is></c>' % (ref, escape(v)))
        out.append('<row r="%d">%s</row>' % (r + 1, "".join(cells)))
    return ('<?xml version="1.0" encoding="UTF-8"?><worksheet xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main">'
            '<sheetData>%s</sheetData></worksheet>' % "".join(out))

def write(path, sheets):
    ns = "http://schemas.openxmlformats.org/"
    with zipfile.ZipFile(path, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr("[Content_Types].xml", '<?xml version="1.0" encoding="UTF-8"?><Types xmlns="%spackage/2006/content-types">'
                   '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/>'
                   '<Default Extension="xml" ContentType="application/xml"/>'
                   '<Override PartName="/xl/workbook.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"/>%s</Types>'
                   % (ns, "".join('<Override PartName="/xl/worksheets/sheet%d.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"/>'
                                  % (i + 1) for i in range(len(sheets)))))
        z.writestr("_rels/.rels", '<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="%spackage/2006/relationships">'
                   '<Relationship Id="rId1" Type="%sofficeDocument/2006/relationships/officeDocument" Target="xl/workbook.xml"/></Relationships>' % (ns, ns))
        z.writestr("xl/workbook.xml", '<?xml version="1.0" encoding="UTF-8"?><workbook xmlns="%sspreadsheetml/2006/main" '
                   'xmlns:r="%sofficeDocument/2006/relationships"><sheets>%s</sheets></workbook>'
                   % (ns, ns, "".join('<sheet name="%s" sheetId="%d" r:id="rId%d"/>' % (name, i + 1, i + 1) for i, (name, _) in enumerate(sheets))))
        z.writestr("xl/_rels/workbook.xml.rels", '<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="%spackage/2006/relationships">%s</Relationships>'
                   % (ns, "".join('<Relationship Id="rId%d" Type="%sofficeDocument/2006/relationships/worksheet" Target="worksheets/sheet%d.xml"/>'
                                  % (i + 1, ns, i + 1) for i in range(len(sheets)))))
        for i, (_, rows) in enumerate(sheets):
            z.writestr("xl/worksheets/sheet%d.xml" % (i + 1), sheet_xml(rows))

here = os.path.dirname(os.path.abspath(__file__))
write(os.path.join(here, "sample.xlsx"), SAMPLE)
write(os.path.join(here, "..", "..", "..", "tests", "data", "saf", "unknown-sheet.xlsx"),
      [("Notes", [["Name", "Text"], ["a", "not a SAF sheet"]]), SAMPLE[2]])

# the sample with a General section (SAF polygon), moments and a curve load along vectors, and a beam on an arc listed first
VECTORS = [sh for sh in SAMPLE if sh[0] not in ("StructuralCrossSection", "StructuralCurveMember", "StructuralCurveAction", "StructuralPointMoment")] + [
    ("StructuralCrossSection", SAMPLE[4][1] + [["G1", "C25/30", "General", "General", "", "Shape1", "", "cs3"]]),
    ("CompositeShapeDef", [["Name", "Material name #1", "Polygon contour #1 [mm]"],
                           ["Shape1", "C25/30", "-75.0; 105.0| -175.0; 5.0| 175.0; 5.0| 75.0; 105.0"]]),
    ("StructuralCurveMember", [SAMPLE[6][1][0], ["B0", "Beam", "IPE200", "N6; N7", "Circular arc", "N6", "N7", 4, "cm0"]] + SAMPLE[6][1][1:] +
        [["C2", "Column", "G1", "N2; N6", "Line", "N2", "N6", 3, "cm3"]]),
    ("StructuralCurveAction", [["Name", "Type", "Force action", "Distribution", "Direction", "Value 1 [kN/m]", "Vector 1 (X; Y; Z)", "Member", "Load case", "Id"],
                               ["L2", "Force", "On beam", "Uniform", "Vector", -5, "0; 0; 1", "B1", "LC1", "ca2"]]),
    ("StructuralPointMoment", [["Name", "Direction", "Force action", "Reference node", "Value [kNm]", "Vector (X; Y; Z)", "Load case", "Id"],
                               ["M1", "Vector", "In node", "N7", 2, "0; 0; 1", "LC1", "pm1"], ["M2", "My", "In node", "N8", 3, "", "LC1", "pm2"],
                               ["M3", "Vector", "In node", "N5", 1, "", "LC1", "pm3"]]),
    ("StructuralCurveMoment", [["Name", "Force action", "Distribution", "Direction", "Value 1 [kNm/m]", "Vector 1 (X; Y; Z)", "Member", "Load case", "Id"],
                               ["CM1", "On beam", "Uniform", "Vector", 4, "1; 0; 0", "B1", "LC1", "cmo1"]]),
]
write(os.path.join(here, "..", "..", "..", "tests", "data", "saf", "vectors.xlsx"), VECTORS)
