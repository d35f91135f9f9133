<?xml version="1.0" encoding="utf-8"?>
<TCDF>
  <AppFamilyName>Sample</AppFamilyName>
  <AppName>SampleDef</AppName>
  <AppID>101</AppID>
  <AppVersion>1.00</AppVersion>
  <AppDescription>Sample controller definition</AppDescription>
  <MCXModel>MCX06C</MCXModel>
  <AINumber>2</AINumber>
  <AONumber>0</AONumber>
  <DINumber>2</DINumber>
  <DONumber>2</DONumber>
  <ProductCodes>
    <string>SAMPLE-001</string>
  </ProductCodes>
  <Params>
    <TParam />
    <TParam><Name>Par_Setpoint</Name><Label>r01</Label><Description>Setpoint</Description><ModbusIndex>3001</ModbusIndex><VarType>S16</VarType><Min>-30.0</Min><Max>30.0</Max><DefaultValue>2.0</DefaultValue><Decimals>1</Decimals><Unit>°C</Unit></TParam>
    <TParam><Name>Par_Differential</Name><Label>r02</Label><Description>Differential</Description><ModbusIndex>3002</ModbusIndex><VarType>U16</VarType><Min>0.1</Min><Max>20.0</Max><DefaultValue>2.0</DefaultValue><Decimals>1</Decimals><Unit>K</Unit></TParam>
    <TParam><Name>DI_Door</Name><Label>i01</Label><Description>Door switch input</Description><ModbusIndex>3010</ModbusIndex><VarType>U16</VarType><Min>0</Min><Max>1</Max><DefaultValue>0</DefaultValue><RW>1</RW><StatusVar>true</StatusVar></TParam>
    <TParam><Name>DO_Compressor</Name><Label>o01</Label><Description>Compressor output</Description><ModbusIndex>3011</ModbusIndex><VarType>U16</VarType><Min>0</Min><Max>1</Max><DefaultValue>0</DefaultValue><RW>1</RW><StatusVar>true</StatusVar></TParam>
  </Params>
  <VirtualIO>
    <TVirtualIO><IOCategory>3</IOCategory><FunctionID>1</FunctionID><ParamIdx>3</ParamIdx><Description>Door switch</Description></TVirtualIO>
    <TVirtualIO><IOCategory>4</IOCategory><FunctionID>1</FunctionID><ParamIdx>4</ParamIdx><Description>Compressor</Description></TVirtualIO>
  </VirtualIO>
</TCDF>
